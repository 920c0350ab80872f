/*
 * Holds one name/value pair of a car detail; the constructor sets both strings, and the properties
 * can replace them later.
 */
namespace RalsaRen.Common
{
    /// <summary>
    /// This class contains values of a car detail.
    /// </summary>
    public class Detail
    {
        private string _name;
        private string _value;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public Detail(string name, string value)
        {
            _name = name;
            _value = value;
        }
    }
}
