// Stand-in for System.Management (WMI), which Mono does not implement. It knows the one class the
// sign-in reads, Win32_Processor, whose ProcessorId is this machine's stable id (/etc/machine-id).
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    /// <summary>
    /// A management class, named by its path.
    /// </summary>
    public class ManagementClass
    {
        private string _path;

        public ManagementClass(string path)
        {
            _path = path;
        }

        /// <summary>
        /// The instances of the class: one processor for Win32_Processor, none for other classes.
        /// </summary>
        public ManagementObjectCollection GetInstances()
        {
            ManagementObjectCollection instances = new ManagementObjectCollection();
            if (_path == "Win32_Processor")
            {
                ManagementObject processor = new ManagementObject();
                processor.Properties.Add("ProcessorId", new PropertyData(File.ReadAllText("/etc/machine-id").Trim()));
                instances.Add(processor);
            }
            return instances;
        }
    }

    /// <summary>
    /// The instances a management class answers.
    /// </summary>
    public class ManagementObjectCollection : List<ManagementObject>
    {
    }

    /// <summary>
    /// One instance of a management class.
    /// </summary>
    public class ManagementObject
    {
        private PropertyDataCollection _properties = new PropertyDataCollection();

        public PropertyDataCollection Properties
        {
            get { return _properties; }
        }
    }

    /// <summary>
    /// The properties of an instance, by name.
    /// </summary>
    public class PropertyDataCollection : Dictionary<string, PropertyData>
    {
    }

    /// <summary>
    /// The value of one property.
    /// </summary>
    public class PropertyData
    {
        private object _value;

        public PropertyData(object value)
        {
            _value = value;
        }

        public object Value
        {
            get { return _value; }
        }
    }
}
