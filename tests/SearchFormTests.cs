using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using RalsaRen.SearchBuilder;
using Xunit;

namespace RalsaRen.Tests
{
    /// <summary>
    /// A site's detailed search form built from its configuration: a model list that depends on
    /// the make, each with a query name of its own.
    /// </summary>
    public class SearchFormTests
    {
        private const string Configuration = @"<configuration>
  <category Name='Car' Width='640' Height='200'>
    <group Name='vehicle' Type='GroupBox' Text='Vehicle' Width='620' LocationX='0' LocationY='0'>
      <element Name='make' QueryString='mk' Type='DropDownList' Text='Make' Width='150' LabelWidth='100' LabelAlign='Left'>
        <options><option Text='Any' Value='' /><option Text='VW' Value='vw' /></options>
      </element>
      <element Name='model' QueryString='mdl' Type='DropDownList' Text='Model' Width='150' LabelWidth='100' LabelAlign='Left'>
        <options><option Text='Any' Value='' /><option Text='Golf' Value='golf' Constraint='vw' /></options>
        <dependencies><dependency DependOn='make' DependType='Constrained' /></dependencies>
      </element>
    </group>
  </category>
  <maps><site SiteID='1'><element SiteName='make' BaseName='make' /></site></maps>
</configuration>";

        private static Control Fill(TableLayoutPanel initial, string queryString)
        {
            XmlDocument config = new XmlDocument();
            config.LoadXml(Configuration);
            TableLayoutPanel form = new TableLayoutPanel();
            SearchFill fill = new SearchFill(config.DocumentElement.SelectNodes("category"), null, form, new Font(FontFamily.GenericSansSerif, 8), initial, queryString);
            fill.Maps = config.DocumentElement.SelectSingleNode("maps");
            fill.SiteID = 1;
            fill.FillControl();
            return form.Controls["vehicle"];
        }

        [Fact]
        public void RefineSelectsTheDependantByItsQueryNameAndMapsSkipAMissingGroup()
        {
            // The model's option comes only with the make; its query name is matched in any case.
            Control group = Fill(null, "mk=vw&Mdl=golf");
            Assert.Equal("vw", ((ComboBoxItem)((ComboBox)group.Controls["make"]).SelectedItem).Value);
            Assert.Equal("golf", ((ComboBoxItem)((ComboBox)group.Controls["model"]).SelectedItem).Value);

            // The simple form has no group of that name: nothing is taken over from it.
            TableLayoutPanel simple = new TableLayoutPanel();
            simple.Controls.Add(new GroupBox { Name = "main" });
            group = Fill(simple, string.Empty);
            Assert.Equal(string.Empty, ((ComboBoxItem)((ComboBox)group.Controls["make"]).SelectedItem).Value);
        }
    }
}
