/*
 * Loads an opponent together with its conference from one provider read. The reader is buffered
 * into a DataTable so the same row can be mapped twice: once to the opponent and once to an
 * AthleticConference.
 */
using quateBex;
using System.Data;
using quateBex.nDalInterfaces;


namespace sellaRel.nAthletics
{
    public class AthleticOpponentExtended : AthleticOpponent
    {
        #region properties

        public AthleticConference Conference { get; set; }

        #endregion

        #region methods

        public static AthleticOpponentExtended AthleticOpponentExtendedGet(int schoolId, int loggedInUserId, int opponentId)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "AthleticOpponentExtendedGet", clEnum.cEnum.ActionType.View);

            DataTable dt = new DataTable();
            {
                // The using block disposes the reader once dt.Load has copied its rows. A null
                // reader leaves dt empty.
                using (IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).AthleticOpponentGet(opponentId))
                {
                    if (dr != null)
                    {
                        dt.Load(dr);
                    }
                }
            }
            AthleticOpponentExtended rObj =
                cCBO.FillType<AthleticOpponentExtended>(dt.CreateDataReader(), true);
            // Each CreateDataReader call starts a fresh reader over the buffered rows, so the
            // conference is filled from the row already used for the opponent. With no rows,
            // Conference stays null.
            if (dt.Rows.Count > 0)
            {
                rObj.Conference = cCBO.FillType<AthleticConference>(dt.CreateDataReader());
            }


            if (rObj != null)
            {
                rObj.school_id = schoolId;
            }

            return rObj;
        }
        #endregion
    }
}
