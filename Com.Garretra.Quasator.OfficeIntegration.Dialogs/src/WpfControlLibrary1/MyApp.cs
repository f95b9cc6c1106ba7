using System.Windows;

namespace WpfControlLibrary1
{
    /// <summary>
    /// An Application subclass with no startup logic of its own.
    /// </summary>
    public class MyApp : Application
    {
        /// <summary>
        /// Nothing needs to be done in the application constructor currently.
        /// </summary>
        public MyApp()
        {
            
        }
    }
}
