/*
 * Base for every charge-import row layout. Each subclass reports its import type, supplies sample
 * rows, and writes its own fields as XML attributes when rows are sent for matching.
 */
using System.Collections.Generic;
using clEnum;
using System.Xml;
using sellaRel.nTools;
using sellaRel;
using quateBex.nBusObjInterfaces.nFinancials.Import;

namespace sellaRel.nFinancials.Import
{
    public abstract class ChargeImportItem : IChargeImportItem
    {
        protected BaseObj _dataObject;
        public virtual int? Id { get; set; }
        public virtual int SchoolId { get; set; }
        public virtual IChargeImportDataProvider DataProvider { get; set; }

        public virtual bool IsException { get; set; }
        public virtual string ExceptionMessage { get; set; }

        public abstract clEnum.cEnum.ChargeImportType ImportTypeCode { get; }

        public abstract List<IChargeImportItem> SampleRecords { get; }

        public abstract void AddXmlAttributes(XmlWriter writer);

    }
}
