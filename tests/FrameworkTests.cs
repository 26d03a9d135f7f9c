/*
 * Checks three framework pieces. The facade must route a notification only to mediators whose
 * interests list its name. The race clock must format milliseconds as minutes, seconds and two
 * fraction digits. A timer must fire its callback exactly once after its delay.
 */
using System.Collections.Generic;
using IceEngine.Interfaces;
using IceEngine.Patterns;
using IceEngine.Utils;
using Xunit;

namespace SOD.Tests
{
    public class FrameworkTests
    {
        /// <summary>
        /// Records every notification it receives, and each instance has a single interest, so two
        /// instances with different interests show where a notification went.
        /// </summary>
        class TestMediator : Mediator
        {
            string interest;
            public List<INotification> got = new List<INotification>();

            /// <summary>
            /// A null view component is enough here because the mediator only collects
            /// notifications.
            /// </summary>
            public TestMediator(string name, string interest) : base(name, null)
            {
                this.interest = interest;
            }

            public override string[] ListNotificationInterests()
            {
                return new string[] { interest };
            }

            public override void HandleNotification(INotification notification)
            {
                got.Add(notification);
            }
        }

        [Fact]
        public void FacadeSendsToInterestedMediatorsOnly()
        {
            TestEngine.Boot();
            TestMediator listener = new TestMediator("testListener", "testPing");
            TestMediator other = new TestMediator("testOther", "testPong");
            Facade.Instance.RegisterMediator(listener);
            Facade.Instance.RegisterMediator(other);

            Facade.Instance.SendNotification("testPing", 42);

            Assert.Single(listener.got);
            Assert.Equal("testPing", listener.got[0].Name);
            Assert.Equal(42, listener.got[0].Body);
            Assert.Empty(other.got);
        }

        [Fact]
        public void TimeUtilFormatsRaceClock()
        {
            // 65432 ms is 65 s and 432 ms, so it shows as 01:05.43; 120999 shows .99 rather than
            // rounding up to 02:01.00, so the fraction is cut off, not rounded.
            Assert.Equal("00:00.00", TimeUtil.FormatMilliSecondsToString(0, 2, false));
            Assert.Equal("01:05.43", TimeUtil.FormatMilliSecondsToString(65432, 2, false));
            Assert.Equal("02:00.99", TimeUtil.FormatMilliSecondsToString(120999, 2, false));
        }

        [Fact]
        public void IceTimerCallsBackAfterDelay()
        {
            TestEngine.Boot();
            int done = 0;
            // The callback must not have run after 59 frames, must have run once by frame 62, and
            // must not run again in the next 120 frames.
            IceTimer.Start(1, 1, null, () => done++);

            UnityEngine.Engine.Frames(59);
            Assert.Equal(0, done);
            UnityEngine.Engine.Frames(3);
            Assert.Equal(1, done);
            UnityEngine.Engine.Frames(120);
            Assert.Equal(1, done);
        }
    }
}
