/*
 * Groups ProcessAnomaly items into ProcessAnomalyGroup objects. BuildAnomalyGroups buckets the
 * input list by the pair AnomalyType and GroupId, copies each bucket into a new group's Anomalies
 * list, and lifts the remaining group-level fields from the bucket's first item. The constructor
 * starts every instance with an empty Anomalies list, which the builder relies on for AddRange.
 */
using System.Collections.Generic;
using System.Linq;
using sellaRel.nAdmissions.Process;

namespace sellaRel.nAdmissions.Process
{
	public class ProcessAnomalyGroup
	{
		private int _anomInd;
		private int _anomalyType;
		private string _description;
		private int _groupId;
		private int _canAdd;
		private int _selected;
		private List<ProcessAnomaly> _anomalies;

		public ProcessAnomalyGroup()
		{
			Anomalies = new List<ProcessAnomaly>();
		}

		[System.Runtime.Serialization.DataMember]
		public int AnomInd
		{
			get { return this._anomInd; }
			set { this._anomInd = value; }
		}

		[System.Runtime.Serialization.DataMember]
		public int AnomalyType
		{
			get { return this._anomalyType; }
			set { this._anomalyType = value; }
		}

		[System.Runtime.Serialization.DataMember]
		public string Description
		{
			get { return this._description; }
			set { this._description = value; }
		}

		[System.Runtime.Serialization.DataMember]
		public int GroupId
		{
			get { return this._groupId; }
			set { this._groupId = value; }
		}

		[System.Runtime.Serialization.DataMember]
		public int CanAdd
		{
			get { return this._canAdd; }
			set { this._canAdd = value; }
		}

		[System.Runtime.Serialization.DataMember]
		public int Selected
		{
			get { return this._selected; }
			set { this._selected = value; }
		}

		[System.Runtime.Serialization.DataMember]
		public List<ProcessAnomaly> Anomalies
		{
			get { return this._anomalies; }
			set { this._anomalies = value; }
		}

		public static List<ProcessAnomalyGroup> BuildAnomalyGroups(List<ProcessAnomaly> anomalies)
		{
			List<ProcessAnomalyGroup> grps = new List<ProcessAnomalyGroup>();

			// A null or empty input returns an empty list, never null.
			if (anomalies != null && anomalies.Count > 0)
			{
				// The key is an anonymous type, so items land together only when both AnomalyType
				// and GroupId are equal; for example, types 1, 1, 2 with group ids 7, 8, 7 form
				// three groups. GroupBy keeps groups in order of first appearance.
				var grouping = anomalies.GroupBy(a => new { a.AnomalyType, a.GroupId });

				foreach (var g in grouping)
				{
					ProcessAnomalyGroup pag = new ProcessAnomalyGroup()
					{
						AnomalyType = g.Key.AnomalyType,
						GroupId = g.Key.GroupId
					};
					pag.Anomalies.AddRange(g);
					// Every group holds at least one item, so index 0 exists. AnomInd,
					// Description, CanAdd and Selected are taken from that first item, and
					// differing values in later items are ignored.
					pag.AnomInd = pag.Anomalies[0].AnomInd;
					pag.Description = pag.Anomalies[0].Description;
					pag.CanAdd = pag.Anomalies[0].CanAdd;
					pag.Selected = pag.Anomalies[0].Selected;
					grps.Add(pag);
				}
			}

			return grps;
		}
	}
}
