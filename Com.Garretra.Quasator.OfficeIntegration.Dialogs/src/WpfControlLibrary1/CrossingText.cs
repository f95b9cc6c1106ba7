/*
 * Copies an array of strings into a list so they can be bound as one object. The items keep the
 * array's order and any duplicates.
 */
using System;
using System.Runtime.Versioning;
using Com.Garretra.Quasator.OfficeIntegration.Model;
using System.Collections.Generic;
using System.Resources;
using System.Windows;

using System.Windows.Controls;
using System.Windows.Controls.Primitives;
namespace WpfControlLibrary1
{
    /// <summary>
    /// use this class to encapsulate the text we wnat to bind as objects
    /// </summary>
    public class CrossingText
    {
        private List<string> _crossingTextItem = new List<string>();
        public IList<string> CrossingTextItem
        {
            get { return _crossingTextItem; }
        }
        public CrossingText()
        {

        }
        public CrossingText(string[] ss)
        {
            // A null array leaves the list empty rather than failing.
            if (ss == null)
                return;
            foreach (String s in ss)
            {
                _crossingTextItem.Add(s);
            }
        }
        public string Name { get; set; }
    };
}
