namespace LTEBandLock
{
    using System;
    using System.Windows;
    using System.Windows.Navigation;
    using Microsoft.Phone.Controls;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The oddt.exe COM class. Its Guid must be the class id that the phone registers for oddt;
    /// the one here is a placeholder.
    /// </summary>
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("8A6D0F48-2A32-4DC2-B109-BE0F436B8F8E")]
    class OddtCom
    {
    }

    public partial class App : Application
    {
        const UInt32 S_OK = 0x00000000;
        const UInt32 E_FAIL = 0x80004005;

        private PhoneApplicationFrame RootFrame = null;

        // Constructor
        public App()
        {
            InitializeComponent();

            // publish the oddt.exe com api for the page, and its registration status as a UInt32
            UInt32 hr = S_OK;
            try
            {
                Resources.Add("OddtCom", new OddtCom());
            }
            catch (COMException ex)
            {
                hr = (UInt32)ex.ErrorCode;
            }
            catch (Exception)
            {
                hr = E_FAIL;
            }
            Resources.Add("OddtComStatus", hr);

            // the phone navigates this frame to the manifest's page; show it once that is done
            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;
        }

        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            RootVisual = RootFrame;
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
    }
}
