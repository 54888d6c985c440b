using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Obsalin.Communication;
using Obsalin.Shared;
using Obsalin.Shared.Attributes;
using Obsalin.Shared.Extensions;
using Obsalin.Shared.SunnyUI;
using Obsalin.Shared.WebView2;
using Serenity;
using Sunny.UI;
using System;
using System.Timers;
using System.Windows.Forms;
using static Obsalin.Communication.FrmCommunication;

namespace Obsalin
{
    public partial class FrmNeumBihCom : FrmWithCallBack
    {
        private void InitComponents()
        {
            this.BtnContinue.Visible = !string.IsNullOrEmpty(this.Session.LastProcess);
            // Resuming from a saved "Links" run puts the window straight back into the running
            // state and continues with detail collection, without reconnecting first.
            if (this.Session.LastProcess == EkstraCType.Links.Value)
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
                this.GetDetail();
            }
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
                // Filters are stored as one string joined by "⣁". Empty entries are dropped, so
                // repeated or trailing separators add no blank filter. An empty setting installs
                // no filter.
                string[] strArray = this.Session.Cfg.FilterUrls.Split("⣁", StringSplitOptions.RemoveEmptyEntries);
                this.Browser.InitFilterUrl(strArray, CoreWebView2WebResourceContext.All);
            }
        }

        /// <summary>
        /// One button both starts and stops. IsProcessing decides which.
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
                // Export is offered only when at least one result was collected.
                this.BtnExportToExcel.Visible = this.Result.Datas.Count > 0;
                // Periodic saves stop before the final SaveSession, which records the stop time
                // set below.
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
            UIProcessBar progres = this.Progres;
            progres.Value = progres.Value + 1;
        }
    }
}
