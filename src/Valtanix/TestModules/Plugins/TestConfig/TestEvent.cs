using System;

namespace Valtanix.TestModules.Plugins.TestConfig
{
    /// <summary>
    /// The actions a test plugin runs for each outcome; an action left null does nothing.
    /// </summary>
    public class TestEvent
    {
        public Action SuccessAction;
        public Action FailAction;
        public Action CancelAction;

        public void PerformAction(ActionResult result)
        {
            Perform(result == ActionResult.Success ? SuccessAction : FailAction);
        }

        public void PerformAction(ActionResultExtended result)
        {
            Perform(result == ActionResultExtended.Success ? SuccessAction : result == ActionResultExtended.Fail ? FailAction : CancelAction);
        }

        static void Perform(Action action)
        {
            if (action != null)
            {
                action();
            }
        }
    }
}
