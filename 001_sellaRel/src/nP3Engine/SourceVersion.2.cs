#region

using System;
using quateBex;
using quateBex.nBusObjInterfaces.nP3Engine;

#endregion

namespace sellaRel.nP3Engine
{
    /// <summary>
    /// Source Version
    /// </summary>
    public class SourceVersion: ISourceVersion
    {
        [DALColumn("source_version_id")]
        public Int32 SourceVersionId { get; set; }

        [DALColumn("version")]
        public String Version { get; set; }

        [DALColumn("deploy_date")]
        public DateTime DeployDate { get; set; }

        [DALColumn("source_type")]
        public String SourceType { get; set; }

        /// <summary>
        /// Get Source Version
        /// </summary>
        /// <param name="schoolId">School Id</param>
        /// <returns>SourceVersion instance</returns>
        public static SourceVersion SourceVersionCurrent(Int32 schoolId, String sourceType)
        {
            var sourceVersion = cCBO.FillType<SourceVersion>(DbProviderFactory.GetDbProvider(schoolId).AppSourceVersionCurrent(sourceType));
            if (sourceVersion == null)
            {
                // The placeholder's DeployDate keeps the DateTime default, DateTime.MinValue.
                sourceVersion = new SourceVersion { SourceVersionId = 0, Version = "0.0.0.0", SourceType = sourceType };
            }
            return sourceVersion;
        }

        public int SourceVersionSet(Int32 schoolId)
        {
            // The provider's id is returned as given and is not copied back into SourceVersionId.
            var id = DbProviderFactory.GetDbProvider(schoolId).AppSourceVersionSet(this);
            return id;
        }

    }
}
