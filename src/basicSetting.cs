/*
 * Models one configurable setting: a numeric ID, a data type, a permission and a dictionary that
 * maps command keys to display strings. Setting SelectedValue runs on the WPF dispatcher and
 * normally accepts only strings found among the dictionary's values. It then looks up the matching
 * key and, if the main window's attribute grid has selected rows, copies the value into that
 * window's AllParameter entry for this ID. Finally it rebuilds an "attribute" XML element with
 * Chilkat and stores its text in attribute. Settings flagged IsTheNumberOfValueTooMany skip the
 * check, the lookup and the XML step.
 */
#region usings
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Chilkat;
using System.ComponentModel;
using System.Security.Principal;
using System.Windows;
#endregion

namespace fenlaria {
    public class basicSetting : INotifyPropertyChanged {
        #region field
        public readonly ushort ID;
        public enum dataType { B, C, F, W, I, D, L, A, S, X, Z, Unknow};
        [Flags]
        public enum permission { W, R, P = 2, Unknow = 4};
        public dataType myDataType;
        public permission myPermission;
        private Xml _attrSetInXml;
        public bool IsTheNumberOfValueTooMany;

        private string _description;
        private bool _isEnable;
        private Visibility _isVisibility;

        public string attribute { get; set; }
        /// <summary>
        /// The getter builds a fresh list from the dictionary values on every call, so editing the
        /// returned list never changes ValueDictionary.
        /// </summary>
        public List<string> ValueList {
            get { return ValueDictionary.Values.ToList(); }
            set { ValueList.AddRange(value); }
        }

        private string _selectedValue;
        public string SelectedValue {
            get { return _selectedValue; }

            set {
                // Invoke runs the body synchronously on the UI thread, so the setter may be called
                // from any thread and returns after the update finishes.
                Application.Current.Dispatcher.Invoke(new Action(() => {

                    if (IsTheNumberOfValueTooMany == false) {
                        // Unchanged values and strings not in the dictionary's values are ignored
                        // without raising a change notification.
                        if (value == _selectedValue || !ValueList.Contains(value)) return;
                        _selectedValue = value;
                        NotifyPropertyChanged("SelectedValue");

                        // This is a reverse lookup that takes the first key whose display string
                        // equals the value. For example, with {"0":"Off","1":"On"}, the value "On"
                        // gives "1".
                        var CommandValue = ValueDictionary.Where(entry => {
                                return entry.Value == value; }).Select(key => {
                                        return key.Key; }).DefaultIfEmpty("Query return empty").FirstOrDefault();
                        try {
                            var MainWindow = (MainWindow)Application.Current.MainWindow;
                            if (MainWindow.AttributeDataGrid.SelectedItems.Count != 0) {
                                MainWindow.AllParameter[ID].SelectedValue = _selectedValue;

                                // The same Xml object is reused, so old id, datatype and value
                                // children must be cleared before new ones are added.
                                _attrSetInXml.RemoveAllChildren();
                                //(ID,datatype,value)
                                _attrSetInXml.Tag = "attribute";
                                _attrSetInXml.NewChild("id", ID.ToString());
                                _attrSetInXml.NewChild("datatype", myDataType.ToString());
                                switch (myDataType) {
                                    case dataType.F:
                                        // For type F, key "0" is written as "False" and "1" as
                                        // "True". Any other key adds no value child.
                                        switch (CommandValue) {
                                            case "0": _attrSetInXml.NewChild("value", false.ToString()); break;
                                            case "1": _attrSetInXml.NewChild("value", true.ToString()); break;
                                        } break;
                                    default:
                                        _attrSetInXml.NewChild("value", CommandValue); break;
                                }
                                // GetXml puts an XML declaration line first; removing it leaves
                                // only the attribute element.
                                attribute = _attrSetInXml.GetXml().Replace("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r\n","");
                            }
                        } catch (Exception e) { Console.WriteLine(e); }
                    } else {
                        // Flagged settings store any string as it is, without checking membership
                        // or building XML.
                        _selectedValue = value;
                        NotifyPropertyChanged("SelectedValue");
                        try {
                            var items = ((MainWindow)Application.Current.MainWindow).AttributeDataGrid.SelectedItems;
                        } catch (Exception e) {
                            Console.WriteLine(e);
                        }
                    }
                }));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName) {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public string description {
            get { return _description; }
            set { _description = value; }
        }

        public bool isEnable {
            get { return _isEnable; }
        }

        public Visibility IsVisibility {
            get { return _isVisibility; }
        }
        #endregion
        public Dictionary<string, string> ValueDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Type and permission start as Unknow, and attribute starts empty until a listed value is
        /// selected.
        /// </summary>
        public basicSetting(ushort id, String myDescription, bool isEnable = true, Visibility isVisibility = Visibility.Visible) {
            attribute = string.Empty;
            ValueList = new List<string>(2);
            myDataType = dataType.Unknow;
            myPermission = permission.Unknow;
            ID = id;
            IsTheNumberOfValueTooMany = false;
            _description = myDescription;
            _isEnable = isEnable;
            _isVisibility = isVisibility;
            _attrSetInXml = new Xml();
        }
    }

}
