using System;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nGroups
{
    public interface ISection
    {
        /// <summary>
        /// Read/Write. This is the associationId.
        /// If we get rid of hardcoded values, we should change this
        /// to an integer and do a db lookup.
        /// </summary>
        AssociationEnum Association { get; set; }

        /// <summary>
        /// Read/Write. This is the associationId.
        /// </summary>
        int AssociationId { get; set; }

        /// <summary>
        /// Read/Write. A Nullable integer. This is the section_id.
        /// </summary>
        int? Id { get; set; }

        /// <summary>
        /// Read/Write. Integer. This is the section_id that owns this instance.
        /// </summary>
        int ParentSectionId { get; set; }

        /// <summary>
        /// Read/Write. Int. This is the Offering Id.
        /// </summary>
        int OfferingId { get; set; }

        /// <summary>
        /// Read/Write Int. This is the section ID for the section 
        /// where the group originated.
        /// Only secific groups have a lead section
        /// </summary>
        int LeadSectionId { get; set; }

        /// <summary>
        /// Read/Write. String. This is the group name.
        /// </summary>
        string GroupName { get; set; }

        /// <summary>
        /// Read/Write. String. This is the section name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Read/Write. Duration of section.
        /// </summary>
        IDuration Duration { get; set; }

        /// <summary>
        /// Read/Write. This is the userid of the user who created the section.
        /// </summary>
        int Owner { get; set; }

        /// <summary>
        /// Read/Write. String. This is the short description of the section.
        /// </summary>
        string SectionDescription { get; set; }
    }
}
