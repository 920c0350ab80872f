using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using HtmlAgilityPack;
using RalsaRen.Common;

namespace AutolistExample
{
    /// <summary>
    /// Site module of http://www.autolist.example/, the listing site of private and dealer offers.
    /// It must stay the first type of the assembly: the program creates the first type it finds.
    /// </summary>
    public class AutolistProcessor : IProcessor, ISearch
    {
        #region Fields

        private string _baseURL;
        /// <summary>
        /// Last temporary car id handed out; shared by every query of this module instance, so an
        /// id is never handed out twice while the program runs.
        /// </summary>
        private int _lastTemporaryID;

        #endregion

        #region Properties

        public string BaseURL
        {
            get { return _baseURL; }
            set { _baseURL = value; }
        }

        #endregion

        #region ISearch

        /// <summary>
        /// The search path of the site (UrlInfo of the country) under the country's site address,
        /// with the category and the form's name=value pairs as its query string.
        /// </summary>
        public string GetSearchUrl(string queryString, string category, string baseURL, string urlInfo)
        {
            return string.Format("{0}{1}?category={2}&{3}", baseURL, urlInfo, category, queryString);
        }

        #endregion

        #region IProcessor

        /// <summary>
        /// Reads the result page of the query's address and hands the cars the query does not have
        /// yet to it, at most MaxResults of them; ends with Done and the number of new cars or a
        /// ProcessorStatus code.
        /// </summary>
        public void GetList(object param)
        {
            Query query = (Query)param;
            CarList cars = new CarList();
            List<QueueItem> pictures = new List<QueueItem>();
            List<QueueItem> details = new List<QueueItem>();
            int status;

            // A Stop aborts this thread; the abort passes through the catch and ends the thread
            // before Done is reached.
            try
            {
                HtmlDocument page = LoadPage(query.Url);
                status = GetStatus(page);
                if (status >= 0)
                {
                    List<string> carIDs = query.CarIDList;
                    foreach (HtmlNode carNode in page.DocumentNode.SelectNodes("//div[@class='car']"))
                    {
                        if (cars.Count >= query.MaxResults)
                        {
                            break;
                        }
                        string originalID = carNode.GetAttributeValue("data-id", string.Empty);
                        if (carIDs.Contains(originalID))
                        {
                            continue;
                        }
                        CarListItem car = new CarListItem();
                        car.CarListItemID = Interlocked.Increment(ref _lastTemporaryID).ToString();
                        car.OriginalID = originalID;
                        car.Make = GetText(carNode, "make");
                        car.Price = GetText(carNode, "price");
                        car.Description = GetText(carNode, "description");
                        car.DetailLink = new Uri(new Uri(query.Url), carNode.SelectSingleNode(".//a[@class='detail']").GetAttributeValue("href", string.Empty)).AbsoluteUri;
                        HtmlNode pictureNode = carNode.SelectSingleNode(".//img[@class='picture']");
                        car.PictureLink = (pictureNode == null) ? string.Empty : new Uri(new Uri(query.Url), pictureNode.GetAttributeValue("src", string.Empty)).AbsoluteUri;
                        car.DateAdded = DateTime.Now.Ticks;
                        car.QueryID = query.QueryID;
                        car.Color = query.Color;
                        car.IsNew = !query.IsFirstTime;
                        cars.Add(car);

                        // Queued under the temporary id, which the query maps to the stored one.
                        if (pictureNode != null)
                        {
                            pictures.Add(new QueueItem(car.PictureLink, car.CarListItemID, originalID));
                        }
                        details.Add(new QueueItem(car.DetailLink, car.CarListItemID, originalID));
                    }
                }
            }
            catch (Exception ex)
            {
                Util.Log("GetList {0}: {1}", query.Url, ex.Message);
                status = (int)ProcessorStatus.BadPage;
            }

            if (status < 0)
            {
                query.Done(status);
                return;
            }
            // The queues are filled only after AddCar has mapped the temporary ids.
            if (cars.Count > 0)
            {
                query.AddCar(cars);
            }
            foreach (QueueItem item in pictures)
            {
                query.PictureQueue.Push(item);
            }
            foreach (QueueItem item in details)
            {
                query.DetailQueue.Push(item);
            }
            query.Done(cars.Count);
        }

        /// <summary>
        /// Reads a car's detail page: contact, sections of name/value details (a detail without a
        /// name has an empty one) and picture links.
        /// </summary>
        public CarDetail GetDetail(string url, string originalID)
        {
            CarDetail cd = new CarDetail();
            try
            {
                HtmlDocument page = LoadPage(url);
                cd.Contact = GetText(page.DocumentNode, "contact");
                // SelectNodes answers null, not an empty list, where a page has none.
                foreach (HtmlNode sectionNode in page.DocumentNode.SelectNodes("//div[@class='section']") ?? new HtmlNodeCollection(page.DocumentNode))
                {
                    DetailSection section = new DetailSection();
                    HtmlNode nameNode = sectionNode.SelectSingleNode("h2");
                    if (nameNode != null)
                    {
                        section.DetailSectionName = HtmlEntity.DeEntitize(nameNode.InnerText).Trim();
                    }
                    foreach (HtmlNode rowNode in sectionNode.SelectNodes(".//tr") ?? new HtmlNodeCollection(sectionNode))
                    {
                        HtmlNode detailNameNode = rowNode.SelectSingleNode("th");
                        section.Details.Add(new Detail(
                            (detailNameNode == null) ? string.Empty : HtmlEntity.DeEntitize(detailNameNode.InnerText).Trim(),
                            HtmlEntity.DeEntitize(rowNode.SelectSingleNode("td").InnerText).Trim()));
                    }
                    cd.Sections.Add(section);
                }
                foreach (HtmlNode pictureNode in page.DocumentNode.SelectNodes("//img[@class='picture']") ?? new HtmlNodeCollection(page.DocumentNode))
                {
                    cd.PictureLinks.Add(new Uri(new Uri(url), pictureNode.GetAttributeValue("src", string.Empty)).AbsoluteUri);
                }
            }
            catch (WebException ex)
            {
                // The site answers 404 for a car it no longer lists.
                HttpWebResponse response = ex.Response as HttpWebResponse;
                cd.Status = (response != null && response.StatusCode == HttpStatusCode.NotFound) ? ProcessorDetailStatus.NotAvailable : ProcessorDetailStatus.Error;
            }
            catch (Exception ex)
            {
                Util.Log("GetDetail {0}: {1}", url, ex.Message);
                cd.Status = ProcessorDetailStatus.Error;
            }
            return cd;
        }

        /// <summary>
        /// The number of results the site reports for a search address, or a ProcessorStatus code.
        /// </summary>
        public int Test(string url)
        {
            try
            {
                return GetStatus(LoadPage(url));
            }
            catch (Exception ex)
            {
                Util.Log("Test {0}: {1}", url, ex.Message);
                return (int)ProcessorStatus.BadPage;
            }
        }

        #endregion

        #region Page reading

        private static HtmlDocument LoadPage(string url)
        {
            HtmlDocument page = new HtmlDocument();
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                page.LoadHtml(client.DownloadString(url));
            }
            return page;
        }

        /// <summary>
        /// The result count of a result page: the site says "none" and "too many" in elements of
        /// their own, and gives the count of a page it lists in the element "count".
        /// </summary>
        private static int GetStatus(HtmlDocument page)
        {
            if (page.GetElementbyId("none") != null)
            {
                return (int)ProcessorStatus.NoResults;
            }
            if (page.GetElementbyId("toomany") != null)
            {
                return (int)ProcessorStatus.ToManyResults;
            }
            int count;
            HtmlNode countNode = page.GetElementbyId("count");
            if (countNode == null || !int.TryParse(countNode.InnerText.Trim(), out count))
            {
                return (int)ProcessorStatus.BadPage;
            }
            return count;
        }

        /// <summary>
        /// Text of the first element of the given class under a node.
        /// </summary>
        private static string GetText(HtmlNode node, string className)
        {
            return HtmlEntity.DeEntitize(node.SelectSingleNode(string.Format(".//*[@class='{0}']", className)).InnerText).Trim();
        }

        #endregion
    }
}
