using System;
using System.Windows;
using System.Windows.Controls;

namespace JalvoVel
{
    /// <summary> 
    /// Interaction logic for About.xaml 
    /// </summary> 
    public partial class About : Window
    {

        public About()
        {
            InitializeComponent();
        }

        private void Window_Initialized(object sender, EventArgs e)
        {
            AssemblyInfo ai = new AssemblyInfo();
            lbltxtName.Text = ai.Title;
            // Only the version label gets a prefix, the word Version; the other labels show the
            // values as returned.
            lblVersion.Content = "Version " + ai.AssemblyVersion;
            lblCopyright.Content = ai.Copyright;
            lblCompany.Content = ai.Company;
            txtBlockDesc.Text = ai.Description;
        }
    }

}
