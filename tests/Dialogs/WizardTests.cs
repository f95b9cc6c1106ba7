/*
 * Drives a two-step wizard through its Next, Back and Finish buttons and checks which step is
 * current after each click. The nested Wizard subclass exposes the base class's buttons. The
 * nested Step counts its ShowStep events, cancels validation on demand and records OnFinish.
 * twoSteps adds both steps only inside the LoadSteps handler, and the tests call Show before they
 * expect the first step to be current.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using QUASATORWizards;
using Xunit;

namespace Garretra.Tests.Dialogs
{
    // Windows Forms under Mono does not bear two threads at once: these run with the other WinForms tests
    [Collection("Addin")]
    public class WizardTests
    {
        /// <summary>
        /// Makes the base class's next, back and finish buttons public so the tests can click them
        /// with PerformClick.
        /// </summary>
        private class Wizard : BaseWizard
        {
            public Button Next { get { return next; } }
            public Button Back { get { return back; } }
            public Button Finish { get { return finish; } }
        }

        /// <summary>
        /// refuse makes validation fail, shown counts how often the step is shown, and finished
        /// records that OnFinish ran.
        /// </summary>
        private class Step : BaseStep
        {
            public bool refuse;
            public int shown;
            public bool finished;

            public Step(string next, string previous)
            {
                NextStep = next;
                PreviousStep = previous;
                ShowStep += (s, e) => shown++;
                // Setting e.Cancel from refuse lets a test hold the wizard on this step; the first
                // test expects Next to leave currentStep unchanged while refuse is true.
                ValidateStep += (s, e) => e.Cancel = refuse;
            }

            protected override void OnFinish()
            {
                finished = true;
            }
        }

        /// <summary>
        /// The first step names "second" as its next step and the second names "first" as its
        /// previous one, with the other link left empty, so the two steps form a chain of two.
        /// </summary>
        private static Wizard twoSteps(out Step first, out Step second)
        {
            Wizard w = new Wizard();
            Step a = new Step("second", "");
            Step b = new Step("", "first");
            w.LoadSteps += (s, e) =>
            {
                w.FirstStepName = "first";
                w.AddStep("first", a);
                w.AddStep("second", b);
            };
            w.AllowClose = AllowClose.AlwaysAllow;
            first = a;
            second = b;
            return w;
        }

        [Fact]
        public void NextMovesOnOnlyWhenTheStepValidates()
        {
            Step first, second;
            using (Wizard w = twoSteps(out first, out second))
            {
                w.Show();
                Assert.Same(first, w.currentStep);
                Assert.Equal(1, first.shown);

                first.refuse = true;
                w.Next.PerformClick();
                Assert.Same(first, w.currentStep);
                Assert.Equal(0, second.shown);

                first.refuse = false;
                w.Next.PerformClick();
                Assert.Same(second, w.currentStep);
                Assert.Equal(1, second.shown);
                Assert.Same(w, second.Wizard);

                // Back is clicked only after BackEnabled is set; returning shows the first step
                // again, so its count goes from 1 to 2.
                w.BackEnabled = true;
                w.Back.PerformClick();
                Assert.Same(first, w.currentStep);
                Assert.Equal(2, first.shown);
            }
        }

        [Fact]
        public void FinishLetsTheStepFinishAndEndsWithOK()
        {
            Step first, second;
            using (Wizard w = twoSteps(out first, out second))
            {
                w.Show();
                // Finish starts disabled after Show and is turned on through enableFinishButton;
                // clicking it on the first step is expected to run that step's OnFinish, set
                // DialogResult to OK and hide the form.
                Assert.False(w.Finish.Enabled);
                w.enableFinishButton();
                w.Finish.PerformClick();

                Assert.True(first.finished);
                Assert.Equal(DialogResult.OK, w.DialogResult);
                Assert.False(w.Visible);
            }
        }
    }
}
