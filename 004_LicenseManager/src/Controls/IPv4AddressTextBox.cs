namespace LicenseManager.Controls
{
    /// <summary>
    /// Box for the licence server's address; Text is the address as typed.
    /// </summary>
    public class IPv4AddressTextBox : UserControl
    {
        private TextBox addressTextBox;

        public IPv4AddressTextBox()
        {
            addressTextBox = new TextBox();
            addressTextBox.BorderStyle = BorderStyle.None;
            addressTextBox.Location = new Point(2, 2);
            addressTextBox.Size = new Size(160, 20);
            Controls.Add(addressTextBox);
        }

        public override string Text
        {
            get { return addressTextBox.Text; }
            set { addressTextBox.Text = value; }
        }
    }
}
