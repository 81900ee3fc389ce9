namespace LTEBandLock
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using Microsoft.Phone.Controls;
    using System.Runtime.InteropServices;

    /// <summary>
    /// IUnknown-based COM import: the method order must match the native vtable exactly, because
    /// calls bind by slot and not by name.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("A0DFDF42-1D26-4ba7-B85D-1DD21F3D1E6E")]
    interface ILTEBandLockInterface
    {
        void SetLTEOnly();
        void SetLTEBandFourOnly();
        void SetLTEBandSeventeenOnly();
        void SetAutomatic();
        /// <summary>
        /// The returned value is matched against the LTEONLY to AUTOMATIC constants (1 to 4).
        /// </summary>
        void GetLTEType(out Int32 type);
    }

    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("48DA0374-6840-4107-8E9F-DC877BC14EDD")]
    interface IPowerManagementInterface
    {
        void Reboot();
    }

    public partial class LTEBandLock : PhoneApplicationPage
    {
        private const string RebootTitle = @"Warning";
        const UInt32 S_OK = 0x00000000;
        private const int LTEONLY = 1;
        private const int LTEBANDFOURONLY = 2;
        private const int LTEBANDSEVENTEENONLY = 3;
        private const int AUTOMATIC = 4;
        private const string LTERebootMessage = "Changing this value requires a device reboot. Do you wish to proceed?";

        private IPowerManagementInterface mPowerManagementObject = null;
        private ILTEBandLockInterface iltebandlock = null;

        // Constructor
        public LTEBandLock()
        {
            InitializeComponent();

            // test for COM registration status. do not load NV code if the oddt.exe com api is not registered
            UInt32 hr = (UInt32)Application.Current.Resources["OddtComStatus"];
            if (hr == S_OK)
            {
                try
                {
                    // get the network type
                    if (NetworkTypePanel.Visibility == Visibility.Visible)
                    {
                        // Both interfaces come from the same "OddtCom" resource object; each cast
                        // performs a COM QueryInterface for that interface's Guid.
                        mPowerManagementObject = (IPowerManagementInterface)Application.Current.Resources["OddtCom"];
                        iltebandlock = (ILTEBandLockInterface)Application.Current.Resources["OddtCom"];
                        Int32 NetworkType = 0;
                        iltebandlock.GetLTEType(out NetworkType);
                        // Setting IsChecked here raises NetworkTypeRadioButton_Checked, which
                        // reads the type again, finds it equal and issues no Set call. A value
                        // outside 1 to 4 leaves no button checked.
                        switch (NetworkType)
                        {
                            case LTEONLY:
                                LTERadioButton.IsChecked = true;
                                break;
                            case LTEBANDFOURONLY:
                                Band4RadioButton.IsChecked = true;
                                break;
                            case LTEBANDSEVENTEENONLY:
                                Band17RadioButton.IsChecked = true;
                                break;
                            case AUTOMATIC:
                                AutoRadioButton.IsChecked = true;
                                break;
                        }
                    }
                }
                catch (COMException ex)
                {
                    MessageBox.Show("COM Exception:\n" + ex.ToString());
                }
                catch (Exception ex1)
                {
                    MessageBox.Show(ex1.ToString());
                }
            }
            else
            {
                // Without the native service the radio buttons are hidden and an explanation is
                // shown instead.
                NetworkTypePanel.Visibility = Visibility.Collapsed;
                ComRegistrationErrorPanel.Visibility = Visibility.Visible;
                ComRegistrationErrorTextBlock.Text = "COM Registration Error:\nSettings dependent on native code will not be displayed.";
            }
        }

        private void NetworkTypeRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                Int32 NetworkType = 0;
                iltebandlock.GetLTEType(out NetworkType);
                // Comparing with the current device mode skips the prompt and the Set call when the
                // button matches what the device already reports, as with the initial check made in
                // the constructor. A change takes effect only after the reboot that follows it.
                if (LTERadioButton.Equals(sender) && NetworkType != LTEONLY && RebootConfirmed(sender, NetworkType))
                {
                    iltebandlock.SetLTEOnly();
                    // Re-asserts the checked state after the native call returns; radio buttons
                    // sharing GroupName "NetworkType" uncheck the others.
                    LTERadioButton.IsChecked = true;
                    mPowerManagementObject.Reboot();
                }
                else if (Band4RadioButton.Equals(sender) && NetworkType != LTEBANDFOURONLY && RebootConfirmed(sender, NetworkType))
                {
                    iltebandlock.SetLTEBandFourOnly();
                    Band4RadioButton.IsChecked = true;
                    mPowerManagementObject.Reboot();
                }
                else if (Band17RadioButton.Equals(sender) && NetworkType != LTEBANDSEVENTEENONLY && RebootConfirmed(sender, NetworkType))
                {
                    iltebandlock.SetLTEBandSeventeenOnly();
                    Band17RadioButton.IsChecked = true;
                    mPowerManagementObject.Reboot();
                }
                else if (AutoRadioButton.Equals(sender) && NetworkType != AUTOMATIC && RebootConfirmed(sender, NetworkType))
                {
                    iltebandlock.SetAutomatic();
                    AutoRadioButton.IsChecked = true;
                    mPowerManagementObject.Reboot();
                }                
            }
            catch (COMException ex)
            {
                MessageBox.Show("com exception: Error setting LTE:\n" + ex.ToString());
            }
            catch (Exception ex1)
            {
                MessageBox.Show(ex1.ToString());
            }
        }

        // Asks before a change of network type, which needs a reboot. If the user declines, the
        // button of the type the device keeps is checked again.
        private bool RebootConfirmed(object sender, Int32 NetworkType)
        {
            if (MessageBox.Show(LTERebootMessage, RebootTitle, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                return true;
            }
            ((RadioButton)sender).IsChecked = false;
            RadioButton[] buttons = { LTERadioButton, Band4RadioButton, Band17RadioButton, AutoRadioButton };
            if (NetworkType >= LTEONLY && NetworkType <= AUTOMATIC)
            {
                buttons[NetworkType - LTEONLY].IsChecked = true;
            }
            return false;
        }
    }
}
