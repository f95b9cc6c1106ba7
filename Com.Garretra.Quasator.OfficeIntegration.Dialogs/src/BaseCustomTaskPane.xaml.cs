/*
 * Hosts one or more user controls in a task pane, keyed by tab name. Add and RemoveItem keep the
 * controls dictionary and the content of mainGrid in step: a single control sits directly in a
 * Frame, while two or more are rebuilt into a bottom-docked TabControl whose headers are the keys.
 * visibilityChanged passes pane visibility on to each hosted control that implements
 * ICustomTaskPane, and double-clicking a tab detaches its control and shows it in a modal dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Com.Garretra.Quasator.OfficeIntegration.Dialogs
{
    public partial class BaseCustomTaskPane : UserControl, ICustomTaskPane
    {
        public bool IsCustomTaskPaneVisible { get; set; }

        public BaseCustomTaskPane()
        {
            InitializeComponent();
        }



        /// <summary>
        /// Keys double as TabItem headers, which is how RemoveItem and the double-click handler
        /// find a control from a tab.
        /// </summary>
        IDictionary<string, UserControl> controls = new Dictionary<string, UserControl>();

        public ICollection<UserControl> Controls
        {
            get
            {
                return controls.Values;
            }
        }


        /// <summary>
        /// Adding under an existing name replaces the earlier control. Once there are two entries,
        /// the whole TabControl is rebuilt and the tab just added is selected.
        /// </summary>
        public void Add(UserControl control, string tabName)
        {
            if (controls.ContainsKey(tabName))
            {
                controls.Remove(tabName);
            }

            controls.Add(tabName, control);

            if (controls.Count > 1)
            {
                BuildTabControl();

                // The cast holds because BuildTabControl has just left the TabControl as the
                // grid's only child.
                TabControl tabControl = (TabControl)mainGrid.Children[0];
                TabItem selectedItem = tabControl.Items.Cast<TabItem>().Where(item =>
                    (string)item.Header == tabName).FirstOrDefault();

                if (selectedItem != null)
                {
                    tabControl.SelectedItem = selectedItem;
                }
                    
            }
            else
            {
                // Clearing first means replacing the sole control leaves one Frame, not two.
                mainGrid.Children.Clear();
                mainGrid.Children.Add(new Frame { Content = control });
            }            

        }

        public bool containsTab(String key)
        {
            return controls.ContainsKey(key);
        }

        /// <summary>
        /// Returns the first control assignable to T in dictionary enumeration order, or null.
        /// </summary>
        public T GetTab<T>() where T : UserControl
        {
            foreach (UserControl userControl in controls.Values)
            {
                if (userControl is T)
                {
                    return (T)userControl;
                }
            }
            return null;

        }

        /// <summary>
        /// In tab mode only the matching tab's Frame is emptied, and the TabItem stays until the
        /// next BuildTabControl. In single mode the grid's only child is removed whatever the key.
        /// The dictionary entry is dropped in both cases.
        /// </summary>
        public void RemoveItem(String key)
        {
            if (mainGrid.Children.Count > 0 && mainGrid.Children[0] is TabControl)
            {
                foreach (TabItem tabItem in (mainGrid.Children[0] as TabControl).Items)
                {
                    Frame frame = tabItem.Content as Frame;
                    if(frame != null)
                    {
                        if ((string)tabItem.Header == key)
                        {
                            frame.Content = null;
                        }
                    }                
                }
            }
            else if (mainGrid.Children.Count > 0)
            {
                mainGrid.Children.RemoveAt(0);
            }

            controls.Remove(key);
        }


        public void visibilityChanged(bool visible)
        {
            foreach (UserControl userControl in controls.Values)
            {
                if (userControl is ICustomTaskPane)
                {
                    ((ICustomTaskPane)userControl).visibilityChanged(visible);
                }
            }
        }


        /// <summary>
        /// Detaches the control through RemoveItem, since a WPF element can have only one logical
        /// parent, then shows it modally inside a Windows Forms container.
        /// </summary>
        private void tabItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TabItem currentItem = sender as TabItem;
            UserControl targetControl = null;

            foreach (String key in controls.Keys)
            {
                if (currentItem != null && (String)currentItem.Header == key)              
                {
                    targetControl = controls[key];
                }
            }

            if(currentItem != null)
            {
                RemoveItem((String)currentItem.Header);
            }

            WPFDialog.GetWPFControlWithinContainer<System.Windows.Forms.Form>(targetControl).ShowDialog();

        }


        private void BuildTabControl()
        {
            mainGrid.Children.Clear();

            TabControl tabControl = new TabControl()
            {
                Name = "TabControl",
                TabStripPlacement = Dock.Bottom,
                Padding = new Thickness(0)
            };

            // Tabs are added in reverse key order, each wrapping its stored control in a new
            // Frame.
            foreach (String key in controls.Keys.Reverse())
            {
                var tabItem = new TabItem()
                {
                    Header = key,
                    Content = new Frame() { Content = controls[key] }
                };

                tabControl.Items.Add(tabItem);
            }
                    
            mainGrid.Children.Add( tabControl );
        }
    }
}
