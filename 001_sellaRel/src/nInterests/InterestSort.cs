/*
 * Saves a user's ordering of interest categories and of the interests inside each category.
 * ListUpdate takes the categories in the order given, and GenerateSortXml turns that order into a
 * categories XML string with sort values spaced by ten. ListUpdate then sends the string and the
 * user id to the school's database provider in one save call. List position is the only source of
 * order, because no sort value is read from the objects themselves.
 */
namespace sellaRel.nInterests
{
    using quateBex;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Resources;
    using System.Text;
    using System.Web;
    using System.Xml;
    using System.Xml.Serialization;
    using Newtonsoft.Json;

    [DataContract]
    public class InterestSort : BaseObj, quateBex.nBusObjInterfaces.nInterests.IInterestSort
    {
        #region Properties

        /// <summary>
        /// Nullable for serialization, but GenerateSortXml reads .Value, so every item passed to
        /// ListUpdate needs a category id or an InvalidOperationException is thrown.
        /// </summary>
        [DataMember]
        public int? CategoryId
        {
            get;
            set;
        }

        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [DALSubInfo(typeof(Interest))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.None)]
        private List<Interest> InterestDetail
        {
            get;
            set;
        }

        #endregion

        #region Methods

        public static void ListUpdate(int schoolId, int loggedInUserId, List<InterestSort> interestSort)
        {
            // An empty list skips the provider call, so nothing is saved. A null list throws here
            // on Count.
            if (interestSort.Count > 0)
            {
                DbProviderFactory.GetDbProvider(schoolId).InterestSortSave(GenerateSortXml(interestSort), loggedInUserId);
            }
        }

        private static string GenerateSortXml(List<InterestSort> interests)
        {
            // sortc counts across all categories, while sorti restarts at zero for each category,
            // so interest sort values are local to their category.
            var sortc = 0;
            int sorti;
            var sbString = new StringBuilder();
            var sbUpdatesInserts = new XmlWriterSettings();
            sbUpdatesInserts.CheckCharacters = true;
            sbUpdatesInserts.CloseOutput = true;
            sbUpdatesInserts.OmitXmlDeclaration = true;
            using (var sbWriter = XmlWriter.Create(sbString, sbUpdatesInserts))
            {
                sbWriter.WriteStartDocument();
                sbWriter.WriteStartElement("categories");
                foreach (var interest in interests)
                {
                    // Values step by ten from 10. For example, two categories where the first has
                    // three interests give category sorts 10 and 20, with interest sorts 10, 20
                    // and 30 under the first.
                    sortc += 10;
                    sbWriter.WriteStartElement("category");
                    sbWriter.WriteAttributeString("id", interest.CategoryId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    sbWriter.WriteAttributeString("sort", sortc.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    // A category with no interests, or a null list, writes no interests element at
                    // all rather than an empty one.
                    if (interest.InterestDetail != null && interest.InterestDetail.Count > 0)
                    {
                        sorti = 0;
                        sbWriter.WriteStartElement("interests");
                        foreach (var detail in interest.InterestDetail)
                        {
                            sorti += 10;
                            sbWriter.WriteStartElement("interest");
                            // InterestId is read through .Value, so an interest without an id
                            // throws while the XML is being written.
                            sbWriter.WriteAttributeString("id", detail.InterestId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            sbWriter.WriteAttributeString("sort", sorti.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            sbWriter.WriteEndElement();
                        }
                        sbWriter.WriteEndElement();
                    }
                    sbWriter.WriteEndElement();
                }
                sbWriter.WriteEndElement();
                sbWriter.WriteEndDocument();
                sbWriter.Close();
            }
            return sbString.ToString();
        }

        #endregion
    }
}
