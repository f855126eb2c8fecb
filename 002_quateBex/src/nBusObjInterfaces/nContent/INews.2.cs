using System;

namespace quateBex.nBusObjInterfaces.nContent
{
    public interface INews : IBaseObj
    {
        int news_id { get; set; }

        string headline { get; set; }

        string author { get; set; }

        string description { get; set; }

        string brief_description { get; set; }

        int comment_type { get; set; }

        bool send_notification { get; set; }

        int ScheduleId { get; set; }

        bool featured_ind { get; set; }

        DateTime? feature_date { get; set; }
        
        DateTime? feature_expire_date { get; set; }

    }
}
