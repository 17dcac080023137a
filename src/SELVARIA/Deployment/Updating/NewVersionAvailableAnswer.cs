/*
 * Answers to the new-version prompt: None does nothing, the remind values set the wait,
 * NeverRemind disables checks.
 */
namespace SELVARIA.Deployment.Updating
{
    public enum NewVersionAvailableAnswer
    {
        None = 0,

        Yes = 1,

        RemindInOneWeek = 2,
        RemindInTwoWeeks = 3,
        RemindInOneMonth = 4,

        NeverRemind = 5,
    }
}
