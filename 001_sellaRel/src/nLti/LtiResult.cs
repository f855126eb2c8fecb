/*
 * Reads, replaces and clears one student's external tool score on an assignment, stored as points
 * earned against the assignment's maximum points. Each method returns a gradeStatus code whose
 * values 0, 1 and 2 match LtiOutcome.GradeStatus Invalid, Success and Failure. Replace reads the
 * current result first and scales the tool's 0 to 1 grade by the maximum points before saving.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nLti;
using quateBex.nDalInterfaces;

using sellaRel.nBlExceptions;
using sellaRel.nTools;

namespace sellaRel.nLti
{
    [DataContract]
    public class LtiResult : BaseObj
    {
        [DataMember]
        [DALColumn("grade_status")]
        public int gradeStatus { get; set; }

        [DataMember]
        [DALColumn("points_earned")]
        public double? pointsEarned { get; set; }

        [DataMember]
        [DALColumn("max_points")]
        public double? maxPoints { get; set; }

        /// <summary>
        /// Turns stored points back into a 0 to 1 fraction, for example 45 of 50 points gives 0.9.
        /// It is null when either value is missing or negative, when the maximum is zero, or when
        /// the points exceed the maximum.
        /// </summary>
        public Double? ltiScore
        {
            get
            {
                Double? score = null;

                if (pointsEarned != null && pointsEarned >= 0 && maxPoints != null && maxPoints > 0 && pointsEarned <= maxPoints)
                {
                    score = (double)pointsEarned / (double)maxPoints;
                }

                return score;
            }
        }

        public static LtiResult LtiResultGet(int schoolId, int userId, int assignmentIndexId)
        {
            IDataReader oIDR = ((IDbDataProviderForLti)DbProviderFactory.GetDbProvider(schoolId)).LtiResultGet(userId, assignmentIndexId);

            LtiResult resultObject = cCBO.FillType<LtiResult>(oIDR, true);

            // If there isn't any result, create an empty object.
            if (resultObject == null)
            {
                resultObject = new LtiResult();
                resultObject.gradeStatus = 0;
            }
            else
            {
                // Any returned row counts as success, replacing whatever grade_status value the
                // row held.
                resultObject.gradeStatus = 1;
            }

            return resultObject;
        }

        /// <summary>
        /// Each rejection returns 2 without writing to the database. The causes are no result row,
        /// missing or negative max points, text that doesn't parse as a double in the current
        /// culture, or a grade outside 0 to 1.
        /// </summary>
        public static int LtiResultReplace(int schoolId, int userId, int assignmentIndexId, string gradeStr)
        {
            double grade = 0.0;

            LtiResult resultObject = LtiResultGet(schoolId, userId, assignmentIndexId);

            if (resultObject.gradeStatus != 1)
            {
                // The getResult call failed or there was no result.
                resultObject.gradeStatus = 2;
            }
            else if (resultObject.maxPoints == null)
            {
                // There is no max points for this assignment.
                resultObject.gradeStatus = 2;
            }
            else if (resultObject.maxPoints < 0)
            {
                // This shouldn't happen.
                resultObject.gradeStatus = 2;
            }
            else if (!double.TryParse(gradeStr, out grade))
            {
                // The grade was invalid.
                resultObject.gradeStatus = 2;
            }
            else if (!(grade >= 0.0) || !(grade <= 1.0))
            {
                // The grade was invalid.
                resultObject.gradeStatus = 2;
            }
            else
            {
                // Reached only for a grade from 0 to 1; the negated range test also rejects a
                // parsed NaN. Example: "0.8" with maxPoints 50 saves 40 points.
                grade = (double)resultObject.maxPoints * grade;

                IDataReader oIDR = ((IDbDataProviderForLti)DbProviderFactory.GetDbProvider(schoolId)).LtiResultSave(userId, assignmentIndexId, grade);

                // After the save, the status comes from the returned row's grade_status column
                // rather than being set to 1; no row gives 0.
                resultObject = cCBO.FillType<LtiResult>(oIDR, true);

                if (resultObject == null)
                {
                    resultObject = new LtiResult();
                    resultObject.gradeStatus = 0;
                }
            }

            return resultObject.gradeStatus;
        }

        public static int LtiResultDelete(int schoolId, int userId, int assignmentIndexId)
        {
            // Clearing is the same save with a null grade; the status again comes from the
            // returned row, or 0 when none comes back.
            IDataReader oIDR = ((IDbDataProviderForLti)DbProviderFactory.GetDbProvider(schoolId)).LtiResultSave(userId, assignmentIndexId, null);

            LtiResult resultObject = cCBO.FillType<LtiResult>(oIDR, true);

            if (resultObject == null)
            {
                resultObject = new LtiResult();
                resultObject.gradeStatus = 0;
            }

            return resultObject.gradeStatus;
        }
    }
}
