/*
 * Loads the criteria blocks of a list together with their fields. The provider returns flat rows
 * that carry both block columns and field columns. CriteriaListGet loads those rows into a
 * DataTable once and maps every row to a Block. It then keeps one Block per run of equal block ids
 * and attaches that block's rows to it as Field objects.
 */
namespace sellaRel.nIntermediateLM
{
    using quateBex;
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Resources;
    using System.Web;
    using System.Xml.Serialization;
    using Newtonsoft.Json;

    [KnownType(typeof(Field))]
    [DataContract]
    public class CriteriaLibrary : BaseObj
    {
        #region Properties
        [DALSubInfo(typeof(Block))]
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.None)]
        public List<Block> Block
        {
            get;
            set;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns blocks in the order their first rows arrive. A null reader leaves the table
        /// empty, so the result is an empty list.
        /// </summary>
        public static List<Block> CriteriaListGet(int schoolId, int loggedInUserId, int id, int? directoryId)
        {
            var parent = new List<Block>();
            var criteriaLib = new List<Block>();
            var lastBlockId = 0;

            using (var dt = new DataTable())
            {
                using (var defaultReader = DbProviderFactory.GetDbProvider(schoolId).CriteriaListGet(id, directoryId))
                {
                    if (defaultReader != null)
                    {
                        dt.Load(defaultReader);
                    }
                }

                // The table is read again below through dt.Rows, so it stays in use until the loop
                // ends.
                parent = cCBO.FillList<Block>(dt.CreateDataReader(), false);

                foreach (var data in parent)
                {
                    // Duplicates are skipped only when they are adjacent, since lastBlockId holds
                    // just the previous row's id. Rows of one block must therefore arrive
                    // together. For example, block ids 3, 3, 5 give two blocks: 3 with two fields
                    // and 5 with one.
                    if (data.Id != lastBlockId)
                    {
                        criteriaLib.Add(data);
                        // Every row is scanned again for each new block, matching on
                        // criteria_block_id.
                        foreach (DataRow r in dt.Rows)
                        {
                            if ((int) r["criteria_block_id"] == data.Id)
                            {
                                if (data.Field == null)
                                {
                                    data.Field = new List<Field>();
                                }
                                var f = new Field();

                                // criteria_field_id and dictionary_id may be DBNull. In that case
                                // Id stays null and DictionaryId stays 0.
                                if (!DBNull.Value.Equals(r["criteria_field_id"]))
                                {
                                    f.Id = Convert.ToInt32(r["criteria_field_id"]);
                                }

                                f.BlockId = (int) r["criteria_block_id"];

                                if (!DBNull.Value.Equals(r["dictionary_id"]))
                                {
                                    f.DictionaryId = Convert.ToInt32(r["dictionary_id"]);
                                }
                                
                                f.Operator = r["operator"].ToString();
                                f.Value = r["value"].ToString();
                                f.Label = r["field_label"].ToString();
                                f.FieldTypeId = cNull.CheckNullInteger(r["field_type_id"]);

                                // A block counts as selected when any of its rows is flagged. A
                                // false flag on a later row never clears it.
                                if (cNull.CheckNullBoolean(r["block_is_selected"]))
                                {
                                    data.Selected = true;
                                }

                                data.Field.Add(f);
                            }
                        }
                    }
                    lastBlockId = data.Id;
                }
            }

            return criteriaLib;
        }
        #endregion
    }
}
