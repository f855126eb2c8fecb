/*
 * Persona maps rows describing a user's personas to objects, using the DALColumn attributes to
 * pair each property with a result column, and exposes them as a data contract. Both static
 * methods follow the same path: get the per-school data provider, run one query keyed by user id,
 * and let cCBO.FillList turn the result into a list. SchoolId and UserId carry column mappings but
 * no DataMember, so they are filled from the database but left out of the serialized contract.
 */
using quateBex;
using quateBex.nDalInterfaces;
using System;
using System.Collections.Generic;
using System.Web;
using System.Runtime.Serialization;

namespace sellaRel.nP3Engine
{
    [DataContract(Namespace = "")]
    [KnownType(typeof(Persona))]
    public class Persona
    {

        [DALColumn(ColumnName = "school_id")]
        [WebApiNotExposed]
        public Int32 SchoolId { get; set; }

        [WebApiNotExposed]
        [DALColumn(ColumnName = "user_id")]
        public Int32 UserId { get; set; }

        [DataMember]
        [WebApiNotExposed]
        [DALColumn("persona_id")]
        public Int32 Id { get; set; }

        [DataMember]
        [DALColumn("persona_desc")]
        [WebApiNotExposed]
        public String Description { get; set; }

        [DataMember]
        [DALColumn("persona_ext_desc")]
        [WebApiNotExposed]
        public String LongDescription { get; set; }

        [DataMember]
        [WebApiNotExposed]
        [DALColumn("persona_type")]
        public Int32 Type { get; set; }

        [DataMember]
        [WebApiNotExposed]
        [DALColumn("sort")]
        public Int32 Sort { get; set; }

        [DataMember]
        [WebApiNotExposed]
        [DALColumn("active")]
        public Boolean Active { get; set; }

        [DataMember]
        [WebApiNotExposed]
        [DALColumn("starting_page_id")]
        public Int32? StartingPageId { get; set; }

        [DataMember]
        [WebApiNotExposed]
        [DALColumn("starting_page_name")]
        public String StartingPageName { get; set; }

        [DataMember]
        [WebApiNotExposed]
        [DALColumn("default_persona_ind")]
        public Boolean DefaultPersona { get; set; }


        /// <summary>
        /// Backing field with no column mapping, so filling from the database leaves it false until
        /// a caller sets Selected.
        /// </summary>
        private Boolean _selected = false;
        [DataMember]
        public Boolean Selected { get => _selected; set => _selected = value; }


        /// <summary>
        /// Only Parent has an explicit value; the rest count up by one from it, so Student is 2,
        /// Faculty 3 and Friend 11.
        /// </summary>
        public enum Personas
        {
            Parent = 1,
            Student,
            Faculty,
            CMS,
            LMS,
            SIS,
            Admissions,
            Commerce,
            System,
            WHUser,
            Friend
        }

        /// <summary>Returns a list of personas that the user has permission to access</summary>
        public static List<Persona> GetPersonasForUser(int schoolId, int user_id)
        {
            // The explicit cast throws InvalidCastException if the provider returned for this
            // school does not implement IDbDataProviderForP3Engine.
            var dp = (IDbDataProviderForP3Engine)DbProviderFactory.GetDbProvider(schoolId);
            var lst = cCBO.FillList<Persona>(dp.GetPersonasForUser(user_id));
            return lst;
        }


        /// <summary>
        /// Same steps as GetPersonasForUser, but the rows come from the provider's WhUser query
        /// instead.
        /// </summary>
        public static List<Persona> GetPersonasForWhUser(int schoolId, int user_id)
        {
            var dp = (IDbDataProviderForP3Engine)DbProviderFactory.GetDbProvider(schoolId);
            var lst = cCBO.FillList<Persona>(dp.GetPersonasForWhUser(user_id));
            return lst;
        }

    }
}
