// Stand-in for Chilkat.Xml, the XML class of the Chilkat library, which no registry here serves.
// Only what the project calls, as a real element tree on System.Xml.Linq.
using System.Xml.Linq;

namespace Chilkat
{
    public class Xml
    {
        private readonly XElement _element = new XElement("root");

        public string Tag
        {
            get { return _element.Name.LocalName; }
            set { _element.Name = value; }
        }

        public void NewChild(string tag, string content)
        {
            _element.Add(new XElement(tag, content));
        }

        public void RemoveAllChildren()
        {
            _element.RemoveNodes();
        }

        /// <summary>
        /// The declaration line, CR LF, then the element tree as text.
        /// </summary>
        public string GetXml()
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r\n" + _element.ToString();
        }
    }
}
