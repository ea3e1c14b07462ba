// Stand-in for the maker's Com.Common library, which no registry serves: the attributes that mark
// the properties XmlHelper reads, the PLC fields and the database filter fields.
using System;

namespace Com.Common
{
    /// <summary>Read from the element's attribute of the same name.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class XmlFiledAttribute : Attribute { }

    /// <summary>Read from the child element of the same name, one item per grandchild.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class XmlListFiledAttribute : Attribute { }

    /// <summary>Read from the child element of the same name.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class XmlObjFiledAttribute : Attribute { }

    /// <summary>Marks a property filled from PLC data.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PlcFiledAttribute : Attribute { }

    /// <summary>Marks a property that SqlFilterHelper turns into a filter.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DbFiledAttribute : Attribute { }
}
