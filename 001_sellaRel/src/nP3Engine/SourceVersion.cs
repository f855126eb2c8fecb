/*
 * Represents an app source version row with its version string, deploy date, type and CDN URL. It
 * reads the current row for a source type or writes this one through the school's provider.
 */
using System;
using quateBex;
using quateBex.nBusObjInterfaces.nP3Engine;

namespace sellaRel.nP3Engine
{
    [Serializable]
    public class SourceVersion : ISourceVersion
    {

        [DALColumn("source_version_id")]
        public int SourceVersionId { get; set; }

        [DALColumn("version")]
        public string Version { get; set; }

        [DALColumn("deploy_date")]
        public DateTime DeployDate { get; set; }

        [DALColumn("source_type")]
        public string SourceType { get; set; }

        [DALColumn("cdn_url")]
        public string CdnUrl { get; set; }

        public static SourceVersion SourceVersionCurrent(int schoolId, string sourceType)
        {
            var ret = cCBO.FillType<SourceVersion>(DbProviderFactory.GetDbProvider(schoolId).AppSourceVersionCurrent(sourceType));
            if (ret == null) ret = new SourceVersion() { SourceVersionId= 0, Version="0.0.0.0", SourceType=sourceType };
            return ret;
        }

        public int SourceVersionSet(int schoolId)
        {
             // Returns the provider's int result unchanged.
             return DbProviderFactory.GetDbProvider(schoolId).AppSourceVersionSet(this);
        }

    }
}
