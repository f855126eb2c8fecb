using System.Xml.XPath;
using quateBex;
using quateBex.nDalInterfaces;
/// <summary>
/// This class represents relationship object.
/// </summary>
namespace sellaRel.nUserManagement
{
    public class EmcRelationship
    {
        int relationshipId;
        string relationship;

        /// <summary>
        /// Holds the relationship Id.
        /// </summary>
        public int RelationshipId
        {
            get { return relationshipId; }
            set { relationshipId = value; }
        }

        /// <summary>
        /// Holds the relationship.
        /// </summary>
        public string Relationship
        {
            get { return relationship; }
            set { relationship = value; }
        }
    }
}
