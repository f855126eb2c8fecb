namespace sellaRel.nMedical.Import
{
  using System;

  /// <summary>
  /// Allows defining that a model property is required in a specific context.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public class MedicalImportRequiredField : Attribute
  {
  }
}
