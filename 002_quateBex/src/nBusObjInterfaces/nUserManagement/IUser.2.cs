using System;
namespace quateBex.nBusObjInterfaces.nUserManagement {
    /// <summary>
    /// Represents user.user
    /// </summary>
    public interface IUser: IBaseObj
    {
        /// <summary>
        /// database type is int, primary key
        /// </summary>
        int? user_id { get; set; }
        /// <summary>
        /// database type is char, not null
        /// </summary>
        string firstname { get; set; }
        /// <summary>
        /// database type is vc(50), not null.
        /// </summary>
        string lastname { get; set; }
        /// <summary>
        /// database type is varchar (4), not null
        /// For independent school, this is optional. If you set to null, there is no default grad year.
        /// </summary>
        string grad_year { get; set; }
        /// <summary>
        /// database type is vc(50), not null
        /// </summary>
        string email { get; set; }
        /// <summary>
        /// database type is vc(50), not null
        /// </summary>
        string password { get; set; }
        /// <summary>
        /// database type is vc(50), not null
        /// </summary>
        string user_name { get; set; }
        /// <summary>
        /// database type is nvarchar(128), nullable
        /// </summary>
        string temp_password { get; set; }
        /// <summary>
        /// database type is vc(32), not null
        /// </summary>
        string host_id { get; set; }
        /// <summary>
        /// database type is vc(50), not null
        /// </summary>
        string greeting { get; set; }
        /// <summary>
        /// database type is vc(50), not null
        /// </summary>
        string maidenname { get; set; }
        /// <summary>
        /// database type is vc(50), not null
        /// </summary>
        string nickname { get; set; }
        /// <summary>
        /// database type is vc (50), not null
        /// </summary>
        string prefix { get; set; }
        /// <summary>
        /// database type is vc (50), not null
        /// </summary>
        string suffix { get; set; }
        /// <summary>
        /// database type is vc (50), not null
        /// </summary>
        string middlename { get; set; }
        /// <summary>
        /// database type is vc (50), not null
        /// </summary>
        string email_bad { get; set; }
        /// <summary>
        /// database type is bit, not null
        /// from table value N/A, N/B, N/E, N/Y will be mapped to bool?
        /// N/A and N/Y to true, for the rest
        /// </summary>
        bool? email_bad_bool { get; set; }
        /// <summary>
        /// database type is datetime, not null
        /// </summary>
        DateTime retire_date { get; set; }
        /// <summary>
        /// database type is vc (80), not null
        /// </summary>
        string other_lastname { get; set; }
        /// <summary>
        /// database type is vc (50), not null
        /// </summary>
        string cc_email { get; set; }
        /// <summary>
        /// database type is vc (50), not null
        /// from table value N/A, N/B, N/E, N/Y will be mapped to string
        /// </summary>
        string cc_email_bad { get; set; }
        /// <summary>
        /// database type is bit, not null
        /// </summary>
        bool? cc_email_bad_bool { get; set; }
        /// <summary>
        /// database type is int, not null
        /// </summary>
        int? religion_type_id { get; set; }
        /// <summary>
        /// database type is vc (50), not null
        /// </summary>
        string affiliation { get; set; }
        /// <summary>
        /// database type is char (1), not null
        /// </summary>
        string gender { get; set; }
        /// <summary>
        /// Student display text, read only
        /// </summary>
        string StudentDisplay { get; }
        /// <summary>
        /// database type is bool, not null
        /// </summary>
        bool? show_email { get; set; }
        /// <summary>
        /// The Student information instance according to what school is using. Null if the object is a Faculty or a Parent.
        /// </summary>
		cStudentInfoBase StudentInfo { get; set; }
        /// <summary>
        /// database type is datetime, not null
        /// </summary>
        DateTime dob { get; set; }
        /// <summary>
        /// database type is vc (9), not null
        /// </summary>
        string ssn { get; set; }
        /// <summary>
        /// database type is string(1), can be one of three values, 'B' for boarding, 'D' for day student or 'N' for none.
        /// </summary>
        string boarding_or_day { get; set; }
        /// <summary>
        /// database type is bit, not null
        /// </summary>
        bool? deceased { get; set; }
        /// <summary>
        /// database type is datetime, nullable when reading out of database
        /// </summary>
        DateTime deceased_date { get; set; }        
        /// <summary>
        /// datatype is int, not null
        /// </summary>
        int? ethnicity_type_id { get; set; }   
        /// <summary>
        /// datatype is vc(80), not  null
        /// </summary>
        string citizenship {get;set;}
        /// <summary>
        /// datatype is vc(80), not null
        /// </summary>
        string personal_web { get; set; }
        /// <summary>
        /// datatype is vc(80), not null
        /// </summary>
        string living_status { get; set; }
        /// <summary>
        /// datatype is bit, nullable
        /// </summary>
        bool? publish_user_page { get; set; }
        /// <summary>
        /// datatype is bit, nullable
        /// </summary>
        bool? manager_ind { get; set; }
        /// <summary>
        /// datatype is int, nullable
        /// </summary>
        int? parent_id { get; set; }
        /// <summary>
        /// datatype is bit, nullable
        /// </summary>
        bool? lost { get; set; }
        /// <summary>
        /// datatype is bit, nullable
        /// </summary>
        bool? is_abroad { get; set; }
        /// <summary>
        /// datatype is vc(128), nullable
        /// </summary>
        string screen_name { get; set; }
        /// <summary>
        /// datatype is vc(50), nullable
        /// </summary>
        string im_service { get; set; }
        /// <summary>
        /// datatype is vc(255), nullable
        /// </summary>
        string personal_bio { get; set; }
        /// <summary>
        /// datatype is vc(255), not null
        /// </summary>
        string bio { get; set; }
        /// <summary>
        /// datatype is vc(255), not null
        /// </summary>
        string custom_field1 { get; set; }
        /// <summary>
        /// datatype is vc(255), not null
        /// </summary>
        string custom_field2 { get; set; }
        /// <summary>
        /// datatype is vc(255), not null
        /// </summary>
        string custom_field3 { get; set; }
        /// <summary>
        /// datatype is vc(255), not null
        /// </summary>
        string custom_field4 { get; set; }
        /// <summary>
        /// datatype is vc(255), not null
        /// </summary>
        string custom_field5 { get; set; }
        /// <summary>
        /// datatype is vc(255), not null
        /// </summary>
        string custom_field6 { get; set; }
        /// <summary>
        /// datatype is vc(255), not null
        /// </summary>
        string custom_field7 { get; set; }
        /// <summary>
        /// datatype is vc(255), not null
        /// </summary>
        string custom_field8 { get; set; }
        /// <summary>
        /// datatype is vc(255), not null
        /// </summary>
        string custom_field9 { get; set; }
        /// <summary>
        /// datatype is vc(255), not null
        /// </summary>
        string custom_field10 { get; set; }

        /// <summary>
        /// datatype is vc(255), not null
        /// </summary>
        string Note { get; set; }
    }    
}
