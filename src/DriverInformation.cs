/*
 * Holds one printer driver's setup values: printer and model names, protocol, port, driver type,
 * network address, queue, share and an auto-configuration flag. All values are strings, so numbers
 * such as the port number and flags such as auto-configuration are stored as text, and nothing is
 * validated. Every field starts as an empty string and is filled by the constructor.
 */
namespace InstallerBuildTool
{
    public class DriverInformation
    {
        /// <summary>
        /// Each backing field defaults to the empty string, not null, so an unset value reads as
        /// "".
        /// </summary>
        string printerName = string.Empty;
        string modelName = string.Empty;
        string protocolType = string.Empty;
        string portType = string.Empty;
        string driverType = string.Empty;
        string ipAddress = string.Empty;
        string queueName = string.Empty;
        string portName = string.Empty;
        string shareName = string.Empty;
        string autoConfig = string.Empty;
        string portNumber = string.Empty;

        /// <summary>
        /// The properties read and write their fields directly, so assigning null or any text is
        /// accepted unchanged.
        /// </summary>
        public string PrinterName
        {
            get
            {
                return printerName;
            }
            set
            {
                printerName = value;
            }
        }
        public string ModelName
        {
            get
            {
                return modelName;
            }
            set
            {
                modelName = value;
            }
        }
        public string ProtocolType
        {
            get
            {
                return protocolType;
            }
            set
            {
                protocolType = value;
            }
        }
        public string PortType
        {
            get
            {
                return portType;
            }
            set
            {
                portType = value;
            }
        }
        public string DriverType
        {
            get
            {
                return driverType;
            }
            set
            {
                driverType = value;
            }
        }
        public string IpAddress
        {
            get
            {
                return ipAddress;
            }
            set
            {
                ipAddress = value;
            }
        }
        public string QueueName
        {
            get
            {
                return queueName;
            }
            set
            {
                queueName = value;
            }
        }
        public string PortName
        {
            get
            {
                return portName;
            }
            set
            {
                portName = value;
            }
        }
        public string ShareName
        {
            get
            {
                return shareName;
            }
            set
            {
                shareName = value;
            }
        }
        public string AutoConfig
        {
            get
            {
                return autoConfig;
            }
            set
            {
                autoConfig = value;
            }
        }
        /// <summary>
        /// PortNumber is text, so "9100" and "abc" are both accepted; callers must parse it
        /// themselves.
        /// </summary>
        public string PortNumber
        {
            get
            {
                return portNumber;
            }
            set
            {
                portNumber = value;
            }

        }
        /// <summary>
        /// The arguments are positional and their order differs from the field order: port number
        /// comes before queue name, then port name, share name and auto-configuration. Swapped
        /// string arguments compile without error and end up in the wrong properties.
        /// </summary>
        public DriverInformation(string prnName, string mdlName, string protocoltype, string porttype, string drvtype, string ipaddress, string portno, string qName,string portNm, string shrName, string autoconfiguration)
        {
            
            printerName = prnName;
            modelName = mdlName;
            protocolType = protocoltype;
            portType = porttype;
            driverType = drvtype;
            ipAddress = ipaddress;
            queueName = qName;
            portNumber = portno;
            shareName = shrName;
            autoConfig = autoconfiguration;
            portName = portNm;
        }
    }
}
