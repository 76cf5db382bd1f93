using System.Windows;
using System.Windows.Controls;

namespace Dashboard2010
{
    /// <summary>
    /// Interaction logic for ModePromptWindow.xaml
    /// </summary>
    public partial class ModePromptWindow : Window
    {
        /// <summary>
        /// Window with an empty layout and no handlers of its own.
        /// </summary>
        public ModePromptWindow()
        {
            InitializeComponent();
        }
    }
}
