namespace sellaRel.nAdmissions.Process
{
    // Task ids of the application process; User.UpdateUserPhoto lets Process (53116) through without admin rights.
    public enum ProcessAction
    {
        Process = 53116
    }
}
