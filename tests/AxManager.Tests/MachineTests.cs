/*
 * Checks the machine list and machine history screens against the four machines the server starts
 * with, and checks the countdown in MachineData.TotalSeconds. A tile is a visible button labelled
 * with the machine number, and its Tag holds the remaining time as hh:mm:ss. OpenHistory opens the
 * list at level 1, clicks a tile and waits until the history rows arrive.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AxManager.Tests
{
    public class MachineTests : AppTest
    {
        private Button Tile(int mid)
        {
            // SingleOrDefault yields null until the list has arrived, so callers wait on it; it
            // throws if two visible tiles share a number.
            return Field<UC_ListMachineForm>(Main, "_listMachineForm").Controls.OfType<Button>().SingleOrDefault(b => b.Visible && b.Text == mid.ToString());
        }

        private MachineHistoryForm OpenHistory(int mid)
        {
            Open(1);
            Click(Main, "buttonListMachine");
            Assert.True(Wait(() => Tile(mid) != null));
            Tile(mid).PerformClick();
            MachineHistoryForm history = Field<MachineHistoryForm>(Field<UC_ListMachineForm>(Main, "_listMachineForm"), "_machineHistoryForm");
            Assert.True(Wait(() => Find<ListView>(history, "listViewMachineHistory").Items.Count > 0));
            return history;
        }

        [Fact]
        public void MachineListShowsNumbersAndRemainingTime()
        {
            Open(1);
            Click(Main, "buttonListMachine");

            Assert.True(Wait(() => Tile(4) != null));
            // The patterns allow up to ten seconds of countdown: machine 4 must show between
            // 00:09:50 and 00:10:00, and machine 1 between 00:59:50 and 01:00:00.
            Assert.Equal("00:00:00", Tile(3).Tag);
            Assert.Matches("^00:(09:5[0-9]|10:00)$", (string)Tile(4).Tag);
            Assert.Matches("^(00:59:5[0-9]|01:00:00)$", (string)Tile(1).Tag);
        }

        [Fact]
        public void TotalSecondsCountsDownAndStopsAtZero()
        {
            // 100 seconds synced 30 seconds ago leaves 70, or 69 once another second has passed;
            // synced 101 seconds ago it leaves 0 rather than -1.
            MachineData machine = new MachineData { secs = 100, syncLocalTime = DateTime.Now.AddSeconds(-30) };
            Assert.InRange(machine.TotalSeconds, 69, 70);

            machine.syncLocalTime = DateTime.Now.AddSeconds(-101);
            Assert.Equal(0, machine.TotalSeconds);
        }

        [Fact]
        public void ClickOnATileShowsTheMachinesHistory()
        {
            MachineHistoryForm history = OpenHistory(2);

            Assert.True(history.Visible);
            Assert.Equal("2번 기계", Find<Label>(history, "labelMachineNumber").Text);
            Assert.Equal("2번 카드", Find<Label>(history, "labelCardIdx").Text);
            string[] categories = Find<ListView>(history, "listViewMachineHistory").Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text).ToArray();
            Assert.Contains("충전", categories);
            Assert.Contains("이용", categories);
            Assert.Contains("획득", categories);
        }

        [Fact]
        public void TenMinutesTakesTimeBackAfterYes()
        {
            MachineHistoryForm history = OpenHistory(1);
            // The first click is answered No and takes nothing; the second, answered Yes, takes
            // ten minutes.
            Answer = DialogResult.No;
            Click(history, "buttonDelete10m");
            Answer = DialogResult.Yes;
            Click(history, "buttonDelete10m");

            Click(history, "buttonRefreshLog");

            ListView rows = Find<ListView>(history, "listViewMachineHistory");
            Assert.True(Wait(() => rows.Items.Cast<ListViewItem>().Count(i => i.SubItems[2].Text == "정지") == 1));
            Assert.Equal("- 10분", rows.Items.Cast<ListViewItem>().Single(i => i.SubItems[2].Text == "정지").SubItems[5].Text);
            // Clearing the list lets the wait see the fresh reply. Machine 1 started near 3600
            // seconds, so 600 less is near 3000, with 20 seconds allowed for the test's own
            // running time.
            Main.machines.Clear();
            VELTATIA.Network.WebSocketManager.Instance.SendListMachine();
            Assert.True(Wait(() => Main.machines.Count == 4));
            Assert.InRange(Main.FindMachineData(1).TotalSeconds, 2980, 3000);
        }

        [Fact]
        public void AllTimeRebootAndShutdownReachTheServerForTheShownMachine()
        {
            MachineHistoryForm history = OpenHistory(4);

            // Answer is still Yes, so any confirmation these clicks open is accepted.
            Click(history, "buttonDeleteAll");
            Click(history, "buttonReboot");
            Click(history, "buttonShutdown");

            // The server's output must log one reboot and one shutdown; the "4" check only looks
            // for that digit anywhere in the line.
            Assert.True(Wait(() => Server.Output.Count(l => l.Contains("REBOOT_PC") || l.Contains("SHUTDOWN_PC")) == 2));
            Assert.Contains(Server.Output, l => l.Contains("REBOOT_PC") && l.Contains("4"));
            Assert.Contains(Server.Output, l => l.Contains("SHUTDOWN_PC") && l.Contains("4"));
            Main.machines.Clear();
            VELTATIA.Network.WebSocketManager.Instance.SendListMachine();
            Assert.True(Wait(() => Main.machines.Count == 4));
            // Taking all the time leaves machine 4 at 0 seconds.
            Assert.Equal(0, Main.FindMachineData(4).TotalSeconds);
        }
    }
}
