using System.Diagnostics.CodeAnalysis;

namespace sellaRel.nFinancials.Import
{
}
