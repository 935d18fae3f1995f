/*
 * Holds shared string constants: the UI font name, expected certificate subject and serial values,
 * the installer product code matched against WMI IdentifyingNumber, and operating system
 * property-name strings.
 */
namespace GarmeRo.Utils
{
    class Constant
    {
        public const string FONT = "MS Shell Dlg";
        public const string CERTSERIALNUMBER = "00d19db1a542ffd3d99b83208fe9e80fe3";
        public const string CERTSUBJECT = "EVDEZA Corporation Private Limited";
        public const string PRODUCT_CODE = "{0C16B7BE-0473-4345-B182-E61A209699D4}";
        public const string OS_PNAME = "operatingsystem";
        public const string NAME_PNAME = "name";
        public const string OS_NAME = "windows";

        public Constant()
        {
        }
    }
}
