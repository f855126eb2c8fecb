/*
 * Adds to OnlineFormData one call that sends a saved data record to the section validator and
 * returns its results, one per section.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using quateBex;


namespace sellaRel.nOnlineForm
{
	/// <summary>
	/// Sub Class of OnlineFormData used for Form Data.
	/// Data Contract defined for serialization.
	/// </summary>
	[DataContractAttribute(Namespace = "")]
	public class SchoolFormData : OnlineFormData
	{
        /// <summary>
        /// Method used when saving data for an application. 
        /// Validates data responses to seen questions and either returns an error or saves the data and
        /// notifies the administrator to the submission of an application.
        /// </summary>
        /// <returns>List of ApplicationSection objects.</returns>
        public List<sellaRel.nOnlineApplication.ApplicationSection> ValidateSubmitNotify()
        {
            // Passes true as the second argument. Each .Value throws InvalidOperationException if
            // its nullable is empty.
            return cCBO.FillList<sellaRel.nOnlineApplication.ApplicationSection>(
                DbProviderFactory.GetDbProvider(this.school_id.Value).ApplicationSectionValidate(this.ApplicationDataId.Value, true,
                this.last_modify_user_id.Value, this.master_user_id.Value));
        }
	}
}
