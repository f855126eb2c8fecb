/*
 * Describes one column of a filterable list view: how it is labelled, which database column or
 * columns it comes from, its type, alignment, display format, sort column and link behaviour.
 * Selected, ColumnOrder and Width hold a user's layout choices, and the DALColumn tags mark the
 * fields that the data layer fills.
 */
using quateBex;
using System.Data;
using System.Runtime.Serialization;

namespace sellaRel.nFilterableView
{
    [DataContract()]
    public class ViewColumn
    {
        [DataMember()]
        public string DisplayName { get; set; }
        
        [DataMember()]
        public string DatabaseColumn { get; set; }

        [DataMember()]
        [DALColumn("property_name")]
        public string PropertyName { get; set; }
        
        [DataMember()]
        public DbType DataType { get; set; }
        
        [DataMember()]
        [DALColumn("selected")]
        public bool Selected { get; set; }
        
        [DataMember()]
        public bool Required { get; set; }
        
        [DataMember()]
        public bool CanDisplay { get; set; }

        [DataMember()]
        public string AdditionalDatabaseColumn { get; set; }

        [DataMember()]
        public string AdditionalDatabaseColumn2 { get; set; }
        
        [DataMember()]
        [DALColumn("column_order")]
        public int ColumnOrder { get; set; }

        [DataMember()]
        public bool RightAlign { get; set; }

        [DataMember()]
        public bool CenterAlign { get; set; }

        [DataMember()]
        public string SortColumn { get; set; }

        [DataMember()]
        public DisplayFormats DisplayFormat { get; set; }

        /// <summary>
        /// These values choose how a cell is shown: as is, as a short date, or as currency.
        /// </summary>
        public enum DisplayFormats
        {
            None = 0,
            ShortDate = 1,
            Currency = 2
        }
        
        [DataMember()]
        [DALColumn("width")]
        public int Width { get; set; }

        [DataMember()]
        public bool DisplayLink { get; set; }

        [DataMember()]
        public string Description { get; set; }
        
        [DataMember()]
        [DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        /// <summary>
        /// Copies only the layout choices (Selected, ColumnOrder and Width) from another column and
        /// leaves this column's definition unchanged. A null copy changes nothing.
        /// </summary>
        internal void CopyColumn(ViewColumn copy)
        {
            if (copy != null)
            {
                this.Selected = copy.Selected;
                this.ColumnOrder = copy.ColumnOrder;
                this.Width = copy.Width;
            }
        }
    }
}
