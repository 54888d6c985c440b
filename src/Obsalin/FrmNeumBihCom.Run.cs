/*
 * Runs a scraping session from this form. Connect reads the category and limit, locks the controls
 * through ShowRunning, collects up to TargetLimit result links into Session.Targets and passes
 * them to ScrapeDetails. While that runs, two timers write the session file and send leads that
 * are not yet stored to the service. OnProses is the single start and stop toggle, and
 * InitComponents resumes a saved links run. Leads collect in Result.Datas, which both the store
 * timer and the CSV export read.
 */
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Obsalin.Shared;
using Obsalin.Shared.WebView2;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows.Forms;

namespace Obsalin
{
    public partial class FrmNeumBihCom : FrmWithCallBack
    {
        /// <summary>
        /// BtnContinue also calls this. It resumes only when LastProcess holds the links value that
        /// Connect writes, and it goes straight to GetDetail without collecting links again.
        /// </summary>
        private void InitComponents()
        {
            this.BtnContinue.Visible = !string.IsNullOrEmpty(this.Session.LastProcess);
            if (this.Session.LastProcess == EkstraCType.Links.Value)
            {
                this.ShowRunning();
                // The walk goes on while the stop-crawl button is enabled.
                this.stopCrawlBtn.Enabled = true;
                this.GetDetail();
            }
        }

        /// <summary>
        /// Puts the form into the running state that OnProses later undoes. Both save timers start
        /// here, so the session file and the store keep being written throughout a run.
        /// </summary>
        private void ShowRunning()
        {
            this.Category.Enabled = false;
            this.LimitResults.Enabled = false;
            this.SaveToList.Enabled = false;
            this.BtnOtherOptions.Enabled = false;
            this.BtnActions.Enabled = false;
            this.Progres.Visible = true;
            this.BtnExportToExcel.Visible = true;
            this.Session.IsProcessing = true;
            this.Session.IsStopScroll = true;
            this.BtnProses.Text = BaseConfig<CT>.Current.Stop;
            this.BtnProses.Enabled = true;
            this.timerSaveSetting.Enabled = true;
            this.timerSaveToDb.Enabled = true;
        }

        private void HideWaiting()
        {
            this.TimerWaiting.Stop();
            this.Waiting.Visible = false;
        }

        private void InitFilterUrls()
        {
            if (!string.IsNullOrEmpty(this.Session.Cfg.FilterUrls))
            {
                // Entries are joined by one separator character. Empty pieces, such as those from
                // a trailing separator, are dropped before the filter is applied to every resource
                // context.
                string[] strArray = this.Session.Cfg.FilterUrls.Split("⣁", StringSplitOptions.RemoveEmptyEntries);
                this.Browser.InitFilterUrl(strArray, CoreWebView2WebResourceContext.All);
            }
        }

        /// <summary>
        /// One handler serves both start and stop and chooses by Session.IsProcessing. The stop
        /// branch also clears IsStopScroll and writes the session file without a log line.
        /// </summary>
        private void OnProses(object sender, EventArgs e)
        {
            if (this.Session.IsProcessing)
            {
                this.Session.IsStopScroll = false;
                this.Session.IsProcessing = false;
                this.Category.Enabled = true;
                this.LimitResults.Enabled = true;
                this.SaveToList.Enabled = true;
                this.BtnAddList.Enabled = true;
                this.BtnRefreshList.Enabled = true;
                this.BtnOtherOptions.Enabled = true;
                this.BtnActions.Enabled = true;
                this.BtnProses.Text = BaseConfig<CT>.Current.Start;
                this.BtnProses.Enabled = true;
                this.Progres.Visible = false;
                // Export stays offered only when leads exist, so zero leads hides the button.
                this.BtnExportToExcel.Visible = this.Result.Datas.Count > 0;
                this.timerSaveSetting.Enabled = false;
                this.timerSaveToDb.Enabled = false;
                this.Session.LastUpdate = DateTime.Now;
                this.SaveSession(false);
            }
            else
            {
                this.Connect();
            }
        }

        private void AddProcess()
        {
            this.Progres.Value += 1;
        }

        private int _waitingSeconds;

        /// <summary>
        /// The host's start: the same run as BtnProses, when none is going.
        /// </summary>
        public void Start()
        {
            if (!this.Session.IsProcessing)
                this.Connect();
        }

        /// <summary>
        /// Takes the result links of the page shown, at most TargetLimit, and scrapes each into a lead.
        /// </summary>
        private async void Connect()
        {
            this.Session.Category = this.Category.Text;
            // Convert.ToInt32 throws on text that is not a whole number. That happens before
            // ShowRunning, so the form stays idle.
            this.Session.TargetLimit = Convert.ToInt32(this.LimitResults.Text);
            this.ShowRunning();
            // Recording the links value lets InitComponents resume this run from a saved session.
            this.Session.LastProcess = EkstraCType.Links.Value;
            var links = await this.GetList();
            // Take caps the list: with a limit of 20 and 35 links, only the first 20 become
            // targets. Each href and text is awaited in turn, so targets keep page order.
            foreach (var link in links.Take(this.Session.TargetLimit))
                this.Session.Targets.Add(new LeadTarget { Url = await link.EvaluateFunctionAsync<string>("a => a.href"), Name = await link.GetInnerTextAsync() });
            await this.ScrapeDetails();
        }

        /// <summary>
        /// Ends a finished run as the stop button does, but keeps storing the last leads.
        /// </summary>
        private void StopScrape()
        {
            // OnProses takes its stop branch only while IsProcessing is set. It turns
            // timerSaveToDb off, so the timer is turned on again afterwards.
            this.OnProses(this, EventArgs.Empty);
            this.timerSaveToDb.Enabled = true;
        }

        public void ResetCount()
        {
            this.Session.JmlInsert = 0;
            this.Session.JmlUpdate = 0;
            this.Session.JmlIgnored = 0;
        }

        private void AddLog(string message, string type, bool show)
        {
            // Every message is kept in Session.Logs and is saved with the session. The show flag
            // only decides whether it also appears in TxtLog.
            this.Session.Logs.Add(new Log { Date = DateTime.Now, Type = type, Message = message });
            if (show)
                this.TxtLog.AppendText($"{DateTime.Now:HH:mm:ss} [{type}] {message}{Environment.NewLine}");
        }

        private void ShowWaiting(int seconds)
        {
            this._waitingSeconds = seconds;
            this.Waiting.Text = $"{seconds} {BaseConfig<CT>.Current.Seconds}";
            this.Waiting.Visible = true;
            this.TimerWaiting.Start();
        }

        /// <summary>
        /// Counts down one second per tick: from 3 it shows 2, then 1, and the tick after that
        /// hides the label and stops the timer.
        /// </summary>
        private void TimerWaiting_Tick(object sender, EventArgs e)
        {
            if (this._waitingSeconds <= 1)
                this.HideWaiting();
            else
                this.ShowWaiting(this._waitingSeconds - 1);
        }

        private void SaveSession(bool showLog)
        {
            // SetData copies in the current leads and logs, and then the whole session overwrites
            // the file at SessionPath.
            this.Session.SetData(this.Result.Datas, this.Session.Logs);
            File.WriteAllText(this.SessionPath, JsonConvert.SerializeObject(this.Session));
            if (showLog)
                this.AddLog(this.SessionPath, "Info", true);
        }

        private void timerSaveSetting_Tick(object sender, EventArgs e)
        {
            this.SaveSession(false);
        }

        /// <summary>
        /// Stores every lead not yet stored, unless only leads with a phone are kept, and writes the store.
        /// </summary>
        private void timerSaveToDb_Tick(object sender, EventArgs e)
        {
            // Progres below 2 marks leads not yet handled. Setting it to 2 afterwards, whether the
            // lead was stored or ignored, keeps the next tick from counting that lead twice.
            foreach (var lead in this.Result.Datas.Where(x => x.Progres < 2))
            {
                if (this.Session.Cfg.IsSaveOnlyHasPhone && string.IsNullOrEmpty(lead.Phone))
                {
                    this.Session.JmlIgnored++;
                }
                else
                {
                    this._service.HandleInserAndUpdate(lead);
                    this.Session.JmlInsert++;
                }
                lead.Progres = 2;
            }
            // Save runs on every tick, even when no lead was pending.
            this._service.Save();
        }

        private void BtnContinue_Click(object sender, EventArgs e)
        {
            this.InitComponents();
        }

        private void BtnOtherOptions_Click(object sender, EventArgs e)
        {
            using (var frm = new FrmNeumBihComSetting(this.Session))
                frm.ShowDialog(this);
            // The settings dialog can change FilterUrls, so the filter is applied again and the
            // session saved after the dialog closes.
            this.InitFilterUrls();
            this.SaveSession(false);
        }

        private void BtnExportToExcel_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv", FileName = this.ToolName + ".csv" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    this.ExportToExcel(dialog.FileName);
            }
        }

        /// <summary>
        /// A header row, then a row per lead, as CSV with a byte order mark, which Excel opens.
        /// </summary>
        private void ExportToExcel(string fileName)
        {
            var properties = typeof(Lead).GetProperties();
            // Cells follow the property order that GetProperties returns for Lead. A null value
            // gives an empty cell, because Convert.ToString returns an empty string for null.
            var rows = this.Result.Datas.Select(lead => properties.Select(p => Convert.ToString(p.GetValue(lead))));
            var lines = new[] { properties.Select(p => p.Name) }.Concat(rows)
                .Select(cells => string.Join(",", cells.Select(cell => "\"" + cell.Replace("\"", "\"\"") + "\"")));
            File.WriteAllLines(fileName, lines, Encoding.UTF8);
        }
    }
}
