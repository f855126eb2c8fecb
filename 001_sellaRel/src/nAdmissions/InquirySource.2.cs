/*
 * Holds one inquiry source record: a nullable id, name, sort order, web flag and request date,
 * plus links to an application request and a form, an onBoard flag and an entering year, all
 * field-backed properties tagged with DALColumn names and DataMember. One computed property,
 * PodiumInquiry, is derived from AppRequestId and OnBoardInquiry and has neither a DALColumn tag
 * nor a setter.
 */
using System;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using clEnum=clEnum.cEnum;

namespace sellaRel.nAdmissions
{
	public class InquirySource : BaseObj, IInquirySource
	{
		private int? _inquirySourceId;
		[System.Runtime.Serialization.DataMember]
		[DALColumn("inquiry_source_id")]
		public int? InquirySourceId
		{
			get { return this._inquirySourceId; }
			set { this._inquirySourceId = value; }
		}
		
		private string _name;
		[DALColumn("short_description")]
		[System.Runtime.Serialization.DataMember]
		public string Name
		{
			get { return this._name; }
			set { this._name = value; }
		}
		
		private int? _sortOrder;
		[System.Runtime.Serialization.DataMember]
		[DALColumn("sort_order")]
		public int? SortOrder
		{
			get { return this._sortOrder; }
			set { this._sortOrder = value; }
		}
		
		private bool? _webInd;
		[System.Runtime.Serialization.DataMember]
		[DALColumn("web_ind")]
		public bool? WebInd
		{
			get { return this._webInd; }
			set { this._webInd = value; }
		}
	    
		private DateTime? _requestDate;
		[System.Runtime.Serialization.DataMember]
		[DALColumn("request_date")]
		public DateTime? RequestDate
		{
			get { return this._requestDate; }
			set { this._requestDate = value; }
		}

	    private int? _appRequestId;
		[DALColumn("application_request_id")]
		[System.Runtime.Serialization.DataMember]
		public int? AppRequestId
		{
			get { return this._appRequestId; }
			set { this._appRequestId = value; }
		}

	    private int? _formId;
		[DALColumn("oa_form_id")]
	    [System.Runtime.Serialization.DataMember]
		public int? FormId
		{
	        get { return _formId; }
	        set { _formId = value; }
	    }

        private bool _onBoardInquiry;
        [DALColumn("onBoard_inquiry")]
        [System.Runtime.Serialization.DataMember]
        public bool OnBoardInquiry
        {
            get { return _onBoardInquiry; }
            set { _onBoardInquiry = value; }
        }

        /// <summary>
        /// True only when AppRequestId has a value and OnBoardInquiry is false. For example,
        /// AppRequestId 5 with OnBoardInquiry false gives true, and AppRequestId 5 with
        /// OnBoardInquiry true gives false. AppRequestId null gives false whatever the flag. It is
        /// recomputed on each read.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool PodiumInquiry => AppRequestId.HasValue && !OnBoardInquiry;

        /// <summary>
        /// Stored as a string, so no numeric parsing or range check happens here.
        /// </summary>
        private string _enteringYear;
        [DALColumn("entering_year")]
        [System.Runtime.Serialization.DataMember]
        public string EnteringYear
        {
            get { return _enteringYear; }
            set { _enteringYear = value; }
        }
    }
}
