/*
 * Records one attempt by user name for a school, with its success flag, under the SillLog queue
 * label.
 */
using System;


namespace quateBex.nLog
{
	[Serializable]
	public class SillLogMesssage : BaseLogMessage
	{
		private string _user_name;
		private DateTime _attempt_date;

		private int _school_id;
		private bool _success;
		/// <summary>
		/// attempt_date is not set here, so it stays DateTime.MinValue unless the caller assigns
		/// it.
		/// </summary>
		public SillLogMesssage()
		{
			_mqLabel = MqLabels.SillLog;
		}


		public string user_name
		{
			get { return _user_name; }
			set { _user_name = value; }
		}

		public DateTime attempt_date
		{
			get { return _attempt_date; }
			set { _attempt_date = value; }
		}

		public int school_id
		{
			get { return _school_id; }
			set { _school_id = value; }
		}

		public bool success
		{
			get { return _success; }
			set { _success = value; }
		}
	}
}
