namespace quateBex.nBusObjInterfaces.nUserManagement {
    /// <summary>
    /// Represents a custom user field item, which is a pack of states for such a item, including its display label, enabled/disabled, required/not required etc.
    /// </summary>
    public interface ICustomUserFieldLabel:IBaseObj {
        /// <summary>
        /// Custom_field1 label
        /// </summary>
        string CustomField1 { get; set; }
        /// <summary>
        /// Custom_field2 label
        /// </summary>
        string CustomField2 { get; set; }
        /// <summary>
        /// Custom_field3 label
        /// </summary>
        string CustomField3 { get; set; }
        /// <summary>
        /// Custom_field4 label
        /// </summary>
        string CustomField4 { get; set; }
        /// <summary>
        /// Custom_field5 label
        /// </summary>
        string CustomField5 { get; set; }
        /// <summary>
        /// Custom_field6 label
        /// </summary>
        string CustomField6 { get; set; }
        /// <summary>
        /// Custom_field7 label
        /// </summary>
        string CustomField7 { get; set; }
        /// <summary>
        /// Custom_field8 label
        /// </summary>
        string CustomField8 { get; set; }
        /// <summary>
        /// Custom_field9 label
        /// </summary>
        string CustomField9 { get; set; }
        /// <summary>
        /// Custom_field10 label
        /// </summary>
        string CustomField10 { get; set; }
    }
}
