/*
 * Models one column of a page layout row: its Size, Offset, InUse flag and the content blocks
 * placed in it. Both constructors start a column as unused with an empty block list, so
 * ContentBlocks is not null on a newly built instance. FindColumn locates a column by its position
 * counted across all rows, and FindContentBlock finds a block in this column by id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nDALProviders;

namespace sellaRel.nPageEngine
{
    [KnownType(typeof(Column))]
    [DataContract(Namespace = "")]
    public class Column
    {
        #region "Data Members"

        [DataMember]
        public List<ContentBlock> ContentBlocks { get; set; }

        [DataMember]
        public int Size { get; set; }

        [DataMember]
        public int Offset { get; set; }

        [DataMember]
        public bool InUse { get; set; }

        #endregion
        #region "Methods / Functions"

        /// <summary>
        /// Default constructor for Column to convert from object.
        /// </summary>
        public Column()
        {
            InUse = false;
            ContentBlocks = new List<ContentBlock>();
        }

        public Column(int size, int offset)
        {
            Size = size;
            Offset = offset;
            InUse = false;
            ContentBlocks = new List<ContentBlock>();
        }

        /// <summary>
        /// indexRef counts columns across rows in order: with rows of 2 and 3 columns, index 3 is
        /// the second column of the second row. An index past the end, or a negative one, falls
        /// back to the first column of the first row, and an empty rows list gives null.
        /// </summary>
        public static Column FindColumn(List<Row> rows, int indexRef)
        {
            Column column = null;
            int i = 0;
            foreach (Row r in rows)
            {
                foreach (Column c in r.Columns)
                {
                    if (i == indexRef)
                    {
                        column = c;
                        break;
                    }

                    i++;
                }
                if (column != null)
                    break;
            }
            if (column == null && rows.Count > 0)
            {
                column = rows[0].Columns[0];
            }
            return column;
        }

        /// <summary>
        /// Returns the first block whose Id matches, or null when none matches or ContentBlocks has
        /// been set to null.
        /// </summary>
        public ContentBlock FindContentBlock(int id)
        {
            ContentBlock result = null;
            if (ContentBlocks != null)
            {
                foreach (ContentBlock cb in ContentBlocks)
                {
                    if (cb.Id == id)
                    {
                        result = cb;
                        break;
                    }
                }
            }

            return result;
        }

        #endregion
    }
}
