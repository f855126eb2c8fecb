/*
 * Holds one opponent of an event: a name, an id stored in the base class's internal id, and text
 * for the win/loss result and the two scores.
 */
using System.Runtime.Serialization;


namespace sellaRel.nObsolete
{
	[DataContract]
	public class OpponentItem : BaseObj
	{
		public const int NO_OPPONENT_ID = 0;

		private string _name;
		[DataMember]
		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
			}
		}


		[DataMember]
		public int Id
		{
			get
			{
				// An opponent without an id reads as 0, the same value as NO_OPPONENT_ID.
				return (int)(this.internal_id ?? 0);
			}
			set
			{
				this.internal_id = value;
			}
		}


		private string _winloss;
		[DataMember]
		public string WinLoss
		{
			get { return _winloss; }
			set
			{
				_winloss = value;
			}
		}


		private string _score;
		[DataMember]
		public string Score
		{
			get { return _score; }
			set
			{
				_score = value;
			}
		}

		private string _scoreVersus;
		[DataMember]
		public string ScoreVersus
		{
			get { return _scoreVersus; }
			set
			{
				_scoreVersus = value;
			}
		}

		#region "Public Function"
		#endregion  #Region "Public Function"

		public OpponentItem(){}
	}
}
