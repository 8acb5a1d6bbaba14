/*
 * Tests two background jobs against the test host's database and queues: the dragon-boat page
 * parsing job and the log cleanup job. Each dragon-boat test goes through Parse. Parse resets the
 * order table and the PlanOrder queue on the LongZhou key, stores one order, publishes its page,
 * runs the job once and reads the single stored order back. The assertions then check which fields
 * were filled and whether the message left the queue. The log test seeds rows 31 and 29 days old
 * and checks that only the newer ones remain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selmevan.Amazon.Entity;
using Selmevan.Amazon.Entity.DragonBoat;
using Selmevan.Amazon.Runer.Processer;
using Xunit;

namespace Backend.Tests
{
    /// <summary>Dragon-boat order pages from queue PlanOrder@LongZhou, and the log cleanup job.</summary>
    public class DragonBoatAndLogTests
    {
        /// <summary>
        /// Carries every field the first test asserts. It holds label-and-value div pairs, a marker
        /// trailing BL-001, and a full-width bar between container number and type. It also has a
        /// date written with year, month and day characters, kat-label sections for container type
        /// and empty return (the latter holding only a dash), and a section header whose text after
        /// the bold part is LGB8.
        /// </summary>
        private const string Page =
            "<html><body>" +
            "<div><div>提货单编号</div><div>BL-001已复制</div></div>" +
            "<div><div>集装箱箱号和类型</div><div> CONT123｜40HQ</div></div>" +
            "<div><div>预计开船时间</div><div>2026-11-20</div></div>" +
            "<div><div><div>当前预计配送时间</div></div><div>2026年12月1日</div></div>" +
            "<section><div><kat-label>集装箱类型Container type</kat-label></div><div>FCL 40HQ</div></section>" +
            "<section><kat-label>空箱退回Empty return</kat-label>\n —\n</section>" +
            "<kat-section-header><h3><b>已配送至亚马逊运营中心</b>LGB8</h3></kat-section-header>" +
            "</body></html>";

        /// <summary>One stored order, its page on the queue, and the parsing job run once; the order as stored then.</summary>
        private static DragonBoatOrder Parse(string planNo, string page)
        {
            // Parse ends by reading the table with Single, so a leftover order from another test
            // would make it throw.
            TestHost.Clear("DragonBoatOrders");
            TestHost.Save(new DragonBoatOrder { PlanNo = planNo, CreateTime = DateTime.Now, CreateUser = "test" });
            // Purging keeps earlier messages from being parsed too, and lets the tests count what
            // stays on the queue afterwards.
            TestHost.Purge("PlanOrder", "LongZhou");
            TestHost.Publish("PlanOrder", new List<DragonBoatOrderHtml> { new DragonBoatOrderHtml { PlanNo = planNo, Content = page } }, "LongZhou");
            // The job type is looked up by its full name in the assembly that holds DelLogJob.
            TestHost.RunJob(typeof(DelLogJob).Assembly.GetType("Selmevan.Amazon.Runer.Processer.JobDetail.AnalysisDragonBoatOrderHtmlJob"));
            return TestHost.Rows<DragonBoatOrder>().Single();
        }

        [Fact]
        public void AnalysisDragonBoatOrderHtmlJobUpdatesTheOrderFromItsPage()
        {
            var order = Parse("PLAN-1", Page);
            // Expects the trailing marker stripped from the BL number and the container number
            // taken from before the bar. It also expects the stuffing type derived from the FCL
            // container type and the warehouse code taken from the section header.
            Assert.Equal(("BL-001", "CONT123", "海运整箱(FCL)", "LGB8"), (order.BLNO, order.ContainerNo, order.StuffingType, order.GoalWarehouseCode));
            Assert.Equal((new DateTime(2026, 11, 20), new DateTime(2026, 12, 1)), (order.DepartureTime, order.DeliveryTime));
            // An empty queue after the run shows the message was acknowledged once parsed.
            Assert.Empty(TestHost.Drain("PlanOrder", "LongZhou"));
        }

        [Fact]
        public void AnalysisDragonBoatOrderHtmlJobReadsAPageWithoutKatLabels()
        {
            // A page with only one div pair and no kat-label sections still yields the BL number.
            var order = Parse("PLAN-2", "<div><div>提货单编号</div><div>BL-002</div></div>");
            Assert.Equal("BL-002", order.BLNO);
            Assert.Empty(TestHost.Drain("PlanOrder", "LongZhou"));
        }

        [Fact]
        public void AnalysisDragonBoatOrderHtmlJobLeavesAnUnreadablePageOnTheQueue()
        {
            // The empty-return section holds text other than a dash. Nothing is expected to be
            // stored, not even the BL number the page carries, and the message must stay on the
            // queue.
            var order = Parse("PLAN-3", "<div><div>提货单编号</div><div>BL-003</div></div><section><kat-label>空箱退回Empty return</kat-label>soon</section>");
            Assert.Null(order.BLNO);
            Assert.Single(TestHost.Drain("PlanOrder", "LongZhou"));
        }

        [Fact]
        public void DelLogJobDeletesLogRowsOlderThanTheirSettings()
        {
            TestHost.Clear("OperationsLogs", "TaskProcessLog");
            // Each log type gets one row 31 days old and one 29 days old, so the job's cutoff must
            // fall between them.
            TestHost.Save(new OperationsLogs { Content = "old", CreateTime = DateTime.Now.AddDays(-31) }, new OperationsLogs { Content = "new", CreateTime = DateTime.Now.AddDays(-29) },
                new TaskProcessLog { TaskName = "old", CreateTime = DateTime.Now.AddDays(-31), UpdateTime = DateTime.Now, ServerName = "test" },
                new TaskProcessLog { TaskName = "new", CreateTime = DateTime.Now.AddDays(-29), UpdateTime = DateTime.Now, ServerName = "test" });
            // A folder created now under logs must survive the job's cleanup of the log directory.
            var today = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "logs", "today"));
            TestHost.RunJob<DelLogJob>();
            Assert.Equal("new", TestHost.Rows<OperationsLogs>().Single().Content);
            Assert.Equal("new", TestHost.Rows<TaskProcessLog>().Single().TaskName);
            Assert.True(today.Exists);
        }
    }
}
