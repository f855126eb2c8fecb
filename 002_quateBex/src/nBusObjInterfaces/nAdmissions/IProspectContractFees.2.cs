/*
 * Contract for one fee line on a prospect contract: a non-nullable Amount, name, fee id and type,
 * an Optional flag, and nullable OptionalAmt and Selected values.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectContractFees: IBaseObj
	{
		   				
		double Amount { get; set; }
		
		String Name { get; set; }
		
		int? ContractFeeId { get; set; }
		int FeeId { get; set; }
		int FeeType { get; set; }
		
		
		bool Optional { get; set; }
		
		double? OptionalAmt { get; set; }		

		bool? Selected { get; set; }
		
	}
}
