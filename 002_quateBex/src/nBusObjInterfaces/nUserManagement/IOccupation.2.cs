using System;
namespace quateBex.nBusObjInterfaces.nUserManagement
{
	public interface IOccupation : IBaseObj
	{
		int? user_id { get; set;
		}
		string business_url { get; set;
		}
		string job_title { get; set;
		}
		string business_name { get; set;
		}
		string industry { get; set;
		}
		string organization { get; set;
		}
		string occupation { get; set;
		}
		System.Nullable<int> business_id { get; set;
		}
		System.Nullable<bool> matching_gift { get; set;
		}
		string external_id { get; set;
		}
		DateTime begin_date { get; set;
		}
		DateTime end_date { get; set;
		}
		string specialty { get; set;
		}
		string parent_company { get; set;
		}
		string job_function { get; set;
		}
		System.Nullable<int> years_employed { get; set;
		}
		System.Nullable<int> employmentstatus_id { get; set;
		}
		System.Nullable<bool> include_mentor { get; set;
		}
		System.Nullable<int> mnt_group_id_occ { get; set;
		}
		System.Nullable<int> mnt_group_id_ind { get; set;
		}
		System.Nullable<int> mnt_new_occ_ml { get; set;
		}
		System.Nullable<int> mnt_new_ind_ml { get; set;
		}/// <summary>
		/// This property is only used in Hydrate to map from current_ind, for some reason there are currents of null in database
		/// if you set it to bit it crashes so i went this route.
		/// </summary>
        [DBNotExposed]
		System.Nullable<int> current_ind_UseOnHydrateOnly { get; set;
		}
		/// <summary>
		/// this is the usable property for current_ind, this will never
		/// return null due to being mapped to a bit type.
		/// </summary>
		[DBNotExposed]
		bool? current { get; }
	}
}
