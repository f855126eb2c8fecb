/*
 * Reads a vendor's configuration parameters for one integration type from a school's database.
 * Values are stored encrypted, so every reader passes each loaded parameter through
 * DecryptParameter, which sets school_id and TripleDES-decrypts the display and internal values in
 * place. The list readers ask the provider for IntgParam.NONE, with the hidden variant adding a
 * true flag, while the single reader asks for one parameter id. Match builds a predicate for
 * finding a parameter by id in a loaded list, and GetGroupIdForVendor maps a vendor to its SSO
 * group.
 */
using System;
using System.Collections.Generic;

using System.Data;


using quateBex;
using sellaRel.nTools;
using sellaRel.nBlExceptions;
using clEnum;

using IntgFormFields = clEnum.cEnum.IntgFormFields;
using IntgIntegrationType = clEnum.cEnum.IntgIntegrationType;
using IntgParam = clEnum.cEnum.IntgParam;
using IntgVendor = clEnum.cEnum.IntgVendor;
using IntgSSOGroup = clEnum.cEnum.IntgSSOGroup;

namespace sellaRel.nSchoolInfo
{
    public class VendorParameter : BaseObj
    {

        private string _label;
        private string _internal_value;
        private string _display_value;
        private IntgFormFields _field_type;
        private int _sort_order;
        private int _param_id;

        /// <summary>
        /// Filled from param_label; internal_value and display_value below come from the data and
        /// display_data columns.
        /// </summary>
        [DALColumn("param_label")]
        public string label
        {
            get { return _label; }
            set { _label = value; }
        }
        [DALColumn("data")]
        public string internal_value
        {
            get { return _internal_value; }
            set { _internal_value = value; }
        }
        [DALColumn("display_data")]
        public string display_value
        {
            get { return _display_value; }
            set { _display_value = value; }
        }
        [WebApiNotExposed()]
        public IntgFormFields field_type
        {
            get { return _field_type; }
            set { _field_type = value; }
        }
        [WebApiNotExposed()]
        public int sort_order
        {
            get { return _sort_order; }
            set { _sort_order = value; }
        }
        [WebApiNotExposed()]
        public int param_id
        {
            get { return _param_id; }
            set { _param_id = value; }
        }

        [WebApiNotExposed()]
        public string url { get; set; }

        [WebApiNotExposed()]
        public string query_label { get; set; }

        /// <summary>
        /// This method gets the list of parameters of a vendor
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="loggedInUserId">logged in user id</param>
        /// <param name="vendorId">vendor id</param>
        /// <param name="intType">integration type</param>
        /// <returns></returns>
        public static List<VendorParameter> VendorParametersGet(int schoolId, int loggedInUserId, int vendorId, IntgIntegrationType intType)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "VendorParametersGet-M", clEnum.cEnum.ActionType.cRead);

            IDataReader rdr = ((quateBex.nDalInterfaces.IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).VendorParametersGet(vendorId, intType, IntgParam.NONE);

            // Each row becomes one parameter and is decrypted in place before the list is
            // returned.
            List<VendorParameter> parameters = cCBO.FillList<VendorParameter>(rdr);
            foreach (VendorParameter parameter in parameters)
            {
                DecryptParameter(schoolId, parameter);
            }
            return parameters;
        }

        /// <summary>
        /// The vendor's hidden parameters, those kept out of the settings page.
        /// </summary>
        public static List<VendorParameter> VendorParametersGetHidden(int schoolId, int loggedInUserId, int vendorId, IntgIntegrationType intType)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "VendorParametersGetHidden", clEnum.cEnum.ActionType.cRead);

            // The trailing true is the only difference from VendorParametersGet; decryption works
            // the same way.
            IDataReader rdr = ((quateBex.nDalInterfaces.IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).VendorParametersGet(vendorId, intType, IntgParam.NONE, true);

            List<VendorParameter> parameters = cCBO.FillList<VendorParameter>(rdr);
            foreach (VendorParameter parameter in parameters)
            {
                DecryptParameter(schoolId, parameter);
            }
            return parameters;
        }

        public static VendorParameter VendorParametersGet(int schoolId, int loggedInUserId, int vendorId, IntgIntegrationType intType, IntgParam paramId)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "VendorParametersGet-1", clEnum.cEnum.ActionType.cRead);

            IDataReader rdr = ((quateBex.nDalInterfaces.IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).VendorParametersGet(vendorId, intType, paramId);

            // FillType gives a single parameter; a null result skips decryption and is returned as
            // null.
            VendorParameter parameter = cCBO.FillType<VendorParameter>(rdr);
            if (parameter != null)
            {
                DecryptParameter(schoolId, parameter);
            }
            return parameter;
        }

        private static void DecryptParameter(int schoolId, VendorParameter encParam)
        {
            // school_id is set on each parameter whether or not it has values to decrypt.
            encParam.school_id = schoolId;
            
            // Null or empty values are left as they are; only non-empty ones go through
            // DecryptTripleDES, and the decrypted text replaces the stored text.
            if (!string.IsNullOrEmpty(encParam.display_value))
            {
                encParam.display_value = sellaRel.nTools.cEncryption.DecryptTripleDES(encParam.display_value);
            }
            if (!string.IsNullOrEmpty(encParam.internal_value))
            {
                encParam.internal_value = sellaRel.nTools.cEncryption.DecryptTripleDES(encParam.internal_value);
            }
        }
        
        /// <summary>
        /// Returns the SSO group id of a vendor.
        /// </summary>
        /// <param name="pVendorId"></param>
        /// <returns></returns>
        private static int GetGroupIdForVendor(int pVendorId)
        {
            // Only CCLA_SSO has a group; any other vendor id throws SYS_METHOD_NOT_IMPLEMENTED
            // with the id in the message.
            switch (pVendorId)
            {
                  case (int)(IntgVendor.CCLA_SSO):
                    {
                        return (int)IntgSSOGroup.CCLA_SSO;
                    }
                default:
                    {
                        throw new cBLException("Vendor not implemented: " + pVendorId, ExceptionCode.SYS_METHOD_NOT_IMPLEMENTED);
                    }
            }
        }

        /// <summary>
        /// This match function is for parameter lookups
        /// inside collection iteration.
        /// </summary>
        /// <param name="intgParam"></param>
        /// <returns></returns>
        public static Predicate<VendorParameter> Match(IntgParam intgParam)
        {
            // The delegate captures intgParam, so list.Find(Match(p)) returns the first parameter
            // whose param_id equals (int)p, or null when none does.
            return delegate(VendorParameter vendorParameter) { return vendorParameter.param_id == (int)intgParam; };
        }

    }
}
