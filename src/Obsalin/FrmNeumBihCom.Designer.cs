using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    partial class FrmNeumBihCom
    {
        private IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.Category = new UITextBox();
            this.LimitResults = new UITextBox();
            this.SaveToList = new UIComboBox();
            this.BtnAddList = new UISymbolButton();
            this.BtnRefreshList = new UISymbolButton();
            this.BtnProses = new UISymbolButton();
            this.BtnContinue = new UISymbolButton();
            this.BtnOtherOptions = new UISymbolButton();
            this.BtnActions = new UISymbolButton();
            this.city = new UITextBox();
            this.limitedText = new UITextBox();
            this.crawlText = new UITextBox();
            this.BtnCrawl = new UISymbolButton();
            this.stopCrawlBtn = new UISymbolButton();
            this.BtnExportToExcel = new UISymbolButton();
            this.Progres = new UIProcessBar();
            this.Waiting = new UILabel();
            this.webView21 = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.TxtLog = new UITextBox();
            this.TimerWaiting = new Timer(this.components);
            this.timerSaveSetting = new Timer(this.components);
            this.timerSaveToDb = new Timer(this.components);
            this.SuspendLayout();
            this.Category.Location = new Point(10, 10);
            this.Category.Size = new Size(150, 23);
            this.LimitResults.Location = new Point(170, 10);
            this.LimitResults.Size = new Size(60, 23);
            this.LimitResults.Text = "10";
            this.SaveToList.Location = new Point(240, 10);
            this.SaveToList.Size = new Size(150, 23);
            this.BtnAddList.Location = new Point(400, 10);
            this.BtnAddList.Size = new Size(60, 25);
            this.BtnAddList.Text = "Add";
            this.BtnRefreshList.Location = new Point(470, 10);
            this.BtnRefreshList.Size = new Size(70, 25);
            this.BtnRefreshList.Text = "Refresh";
            this.BtnProses.Location = new Point(550, 10);
            this.BtnProses.Size = new Size(90, 25);
            this.BtnProses.Text = "Start";
            this.BtnProses.Click += new EventHandler(this.OnProses);
            this.BtnContinue.Location = new Point(650, 10);
            this.BtnContinue.Size = new Size(90, 25);
            this.BtnContinue.Text = "Continue";
            this.BtnContinue.Visible = false;
            this.BtnContinue.Click += new EventHandler(this.BtnContinue_Click);
            this.BtnOtherOptions.Location = new Point(750, 10);
            this.BtnOtherOptions.Size = new Size(90, 25);
            this.BtnOtherOptions.Text = "Options";
            this.BtnOtherOptions.Click += new EventHandler(this.BtnOtherOptions_Click);
            this.BtnActions.Location = new Point(850, 10);
            this.BtnActions.Size = new Size(90, 25);
            this.BtnActions.Text = "Actions";
            this.city.Location = new Point(10, 45);
            this.city.Size = new Size(150, 23);
            this.city.Text = "a.title";
            this.limitedText.Location = new Point(170, 45);
            this.limitedText.Size = new Size(60, 23);
            this.limitedText.Text = "100";
            this.crawlText.Location = new Point(240, 45);
            this.crawlText.Size = new Size(60, 23);
            this.crawlText.Text = "0";
            this.BtnCrawl.Location = new Point(310, 45);
            this.BtnCrawl.Size = new Size(90, 25);
            this.BtnCrawl.Text = "Crawl";
            this.BtnCrawl.Click += new EventHandler(this.BtnCrawl_Click);
            this.stopCrawlBtn.Location = new Point(410, 45);
            this.stopCrawlBtn.Size = new Size(90, 25);
            this.stopCrawlBtn.Text = "Stop crawl";
            this.stopCrawlBtn.Enabled = false;
            this.stopCrawlBtn.Click += new EventHandler(this.stopCrawlBtn_Click);
            this.BtnExportToExcel.Location = new Point(510, 45);
            this.BtnExportToExcel.Size = new Size(90, 25);
            this.BtnExportToExcel.Text = "Export";
            this.BtnExportToExcel.Visible = false;
            this.BtnExportToExcel.Click += new EventHandler(this.BtnExportToExcel_Click);
            this.Progres.Location = new Point(610, 45);
            this.Progres.Size = new Size(230, 23);
            this.Progres.Visible = false;
            this.Waiting.Location = new Point(850, 45);
            this.Waiting.Size = new Size(140, 23);
            this.Waiting.Visible = false;
            this.webView21.Location = new Point(10, 80);
            this.webView21.Size = new Size(620, 550);
            this.TxtLog.Location = new Point(640, 80);
            this.TxtLog.Size = new Size(350, 550);
            this.TxtLog.Multiline = true;
            this.TxtLog.ReadOnly = true;
            this.TxtLog.ScrollBars = ScrollBars.Vertical;
            this.TimerWaiting.Interval = 1000;
            this.TimerWaiting.Tick += new EventHandler(this.TimerWaiting_Tick);
            this.timerSaveSetting.Interval = 10000;
            this.timerSaveSetting.Tick += new EventHandler(this.timerSaveSetting_Tick);
            this.timerSaveToDb.Interval = 2000;
            this.timerSaveToDb.Tick += new EventHandler(this.timerSaveToDb_Tick);
            this.ClientSize = new Size(1000, 640);
            this.Controls.Add(this.Category);
            this.Controls.Add(this.LimitResults);
            this.Controls.Add(this.SaveToList);
            this.Controls.Add(this.BtnAddList);
            this.Controls.Add(this.BtnRefreshList);
            this.Controls.Add(this.BtnProses);
            this.Controls.Add(this.BtnContinue);
            this.Controls.Add(this.BtnOtherOptions);
            this.Controls.Add(this.BtnActions);
            this.Controls.Add(this.city);
            this.Controls.Add(this.limitedText);
            this.Controls.Add(this.crawlText);
            this.Controls.Add(this.BtnCrawl);
            this.Controls.Add(this.stopCrawlBtn);
            this.Controls.Add(this.BtnExportToExcel);
            this.Controls.Add(this.Progres);
            this.Controls.Add(this.Waiting);
            this.Controls.Add(this.webView21);
            this.Controls.Add(this.TxtLog);
            this.Name = "FrmNeumBihCom";
            this.Text = "NeumBihCom";
            this.Load += new EventHandler(this.FrmNeumBihCom_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private UITextBox Category;
        private UITextBox LimitResults;
        private UIComboBox SaveToList;
        private UISymbolButton BtnAddList;
        private UISymbolButton BtnRefreshList;
        private UISymbolButton BtnProses;
        private UISymbolButton BtnContinue;
        private UISymbolButton BtnOtherOptions;
        private UISymbolButton BtnActions;
        private UITextBox city;
        private UITextBox limitedText;
        private UITextBox crawlText;
        private UISymbolButton BtnCrawl;
        private UISymbolButton stopCrawlBtn;
        private UISymbolButton BtnExportToExcel;
        private UIProcessBar Progres;
        private UILabel Waiting;
        private Microsoft.Web.WebView2.WinForms.WebView2 webView21;
        private UITextBox TxtLog;
        private Timer TimerWaiting;
        private Timer timerSaveSetting;
        private Timer timerSaveToDb;
    }
}
