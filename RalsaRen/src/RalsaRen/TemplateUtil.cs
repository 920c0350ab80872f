/*
 * Expands a text template by filling its marker blocks from a CarDetail. ProcessTemplate repeats
 * the first {@section}…{section} block once per section and, inside each copy, repeats the
 * {@section.detail}…{section.detail} block once per detail. Optional name blocks choose their
 * {@true} or {@false} content depending on whether the name is empty. The {@picture}…{picture}
 * block is then repeated once per picture link. The expanded text is returned and the input string
 * is left unchanged.
 */
using RalsaRen.Common;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace RalsaRen
{
    class TemplateUtil
    {
        /// <summary>
        /// 处理模板
        /// </summary>
        public static string ProcessTemplate(string templateContent, CarDetail cd)
        {
            //提取出区块部分
            string result = templateContent;
            // Regex.Match returns only the first block, and the lazy (.*?) stops at the nearest
            // {section}. Singleline lets the block span line breaks. If no block is found, the
            // sections are not expanded at all.
            Match sectionMatch = Regex.Match(templateContent, @"{@section}(.*?){section}", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
            if (sectionMatch.Success)
            {
                StringBuilder sectionBuilder = new StringBuilder();
                for (int i = 0; i < cd.Sections.Count; i++)
                {
                    // Each pass starts again from the raw block text, so substitutions for one
                    // section never carry into the next.
                    string singleSection = sectionMatch.Groups[1].Value;
                    //处理区块名称
                    Match sectionNameMatch = Regex.Match(singleSection, @"{@\?section.name}(.*?){\?section.name}", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
                    if (sectionNameMatch.Success)
                    {
                        if (!string.IsNullOrEmpty(cd.Sections[i].DetailSectionName))
                        {
                            // Searches the whole conditional match, markers included. There is no
                            // {@false} branch for section names, so an empty name always drops the
                            // conditional block.
                            Match trueSNM = Regex.Match(sectionNameMatch.Value, @"{@true}(.*?){true}", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
                            if (trueSNM.Success)
                                singleSection = singleSection.Replace(sectionNameMatch.Value, trueSNM.Groups[1].Value).Replace("{section.name}", cd.Sections[i].DetailSectionName);
                            else
                                singleSection = singleSection.Replace(sectionNameMatch.Value, string.Empty);
                        }
                        else
                        {
                            singleSection = singleSection.Replace(sectionNameMatch.Value, string.Empty);
                        }
                    }
                    //处理区块内容
                    Match sectionDetailMatch = Regex.Match(singleSection, @"{@section.detail}(.*?){section.detail}", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
                    if (sectionDetailMatch.Success)
                    {
                        StringBuilder sectionDetailBuilder = new StringBuilder();
                        for (int j = 0; j < cd.Sections[i].Details.Count; j++)
                        {
                            // This restarts from the raw detail text, like the section copy does.
                            string singleDetail = sectionDetailMatch.Groups[1].Value;
                            //处理小项的名称
                            Match detailNameMatch = Regex.Match(singleDetail, @"{@\?section.detail.name}(.*?){\?section.detail.name}", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
                            if (detailNameMatch.Success)
                            {
                                if (!string.IsNullOrEmpty(cd.Sections[i].Details[j].Name))
                                {
                                    // If the name is non-empty, the {@true} content is used with
                                    // both the name and the value. If the name is empty, the
                                    // {@false} content is used with only the value. For example, a
                                    // detail with Name "" and Value "5" gets the {@false} text
                                    // with {section.detail.value} set to "5".
                                    Match trueDM = Regex.Match(detailNameMatch.Groups[1].Value, @"{@true}(.*?){true}", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
                                    if (trueDM.Success)
                                        singleDetail = singleDetail.Replace(detailNameMatch.Value, trueDM.Groups[1].Value).Replace("{section.detail.name}", cd.Sections[i].Details[j].Name).Replace("{section.detail.value}", cd.Sections[i].Details[j].Value);
                                    else
                                        singleDetail = singleDetail.Replace(detailNameMatch.Value, string.Empty);
                                }
                                else
                                {
                                    Match falseDVM = Regex.Match(detailNameMatch.Groups[1].Value, @"{@false}(.*?){false}", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
                                    if (falseDVM.Success)
                                        singleDetail = singleDetail.Replace(detailNameMatch.Value, falseDVM.Groups[1].Value).Replace("{section.detail.value}", cd.Sections[i].Details[j].Value);
                                    else
                                        singleDetail = singleDetail.Replace(detailNameMatch.Value, string.Empty);
                                }
                            }
                            sectionDetailBuilder.Append(singleDetail);
                        }
                        // If the section has zero details, the detail block is replaced by an
                        // empty string.
                        singleSection = singleSection.Replace(sectionDetailMatch.Value, sectionDetailBuilder.ToString());
                    }
                    sectionBuilder.Append(singleSection);
                }
                // string.Replace swaps every occurrence of the matched block text in result. An
                // empty Sections list removes the block.
                result = result.Replace(sectionMatch.Value, sectionBuilder.ToString());
            }

            //处理图片URL
            Match pictureMatch = Regex.Match(templateContent, @"{@picture}(.*?){picture}", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
            if (pictureMatch.Success)
            {
                StringBuilder picBuilder = new StringBuilder();
                for (int i = 0; i < cd.PictureLinks.Count; i++)
                {
                    // One copy is made per link, in list order, with {picture.url} filled in.
                    picBuilder.Append(pictureMatch.Groups[1].Value.Replace("{picture.url}", cd.PictureLinks[i]));
                }
                result = result.Replace(pictureMatch.Value, picBuilder.ToString());
            }
            return result;
        }
    }
}
