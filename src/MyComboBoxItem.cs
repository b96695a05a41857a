namespace BT60Setting
{
    /// <summary>
    /// A COM port in the port list, shown by its name. Blue is true for a Bluetooth link.
    /// </summary>
    public class MyComboBoxItem
    {
        private string mPortName;
        public bool Blue;

        public MyComboBoxItem(string portName, bool blue)
        {
            mPortName = portName;
            Blue = blue;
        }

        public override string ToString()
        {
            return mPortName;
        }
    }
}
