using System;
using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    partial class FrmNeumBihComSetting
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Tab1 = new UITabControl();
            this.TabOptions = new TabPage();
            this.TabFilters = new TabPage();
            this.LblLogin = new UILabel();
            this.LblUsername = new UILabel();
            this.Username = new UITextBox();
            this.LblPassword = new UILabel();
            this.Password = new UITextBox();
            this.LblOptions = new UILabel();
            this.IsSaveOnlyHasPhone = new UICheckBox();
            this.LblPhoneFormat = new UILabel();
            this.PhoneFormat = new UIComboBox();
            this.LblFilterPhoneInitial = new UILabel();
            this.FilterPhoneInitial = new UITextBox();
            this.FilterPhoneInitialInfo = new UILabel();
            this.LblInterval = new UILabel();
            this.LblIntervalList = new UILabel();
            this.IntervalListMin = new UITextBox();
            this.uiLabel11 = new UILabel();
            this.IntervalListMax = new UITextBox();
            this.LblSecond1 = new UILabel();
            this.LblIntervalNextPage = new UILabel();
            this.IntervalNextPageMin = new UITextBox();
            this.uiLabel7 = new UILabel();
            this.IntervalNextPageMax = new UITextBox();
            this.LblSecond2 = new UILabel();
            this.LblIntervalDetail = new UILabel();
            this.IntervalDetailMin = new UITextBox();
            this.uiLabel1 = new UILabel();
            this.IntervalDetailMax = new UITextBox();
            this.LblSecond3 = new UILabel();
            this.BtnReset = new UISymbolButton();
            this.LblFilterUrls = new UILabel();
            this.FilterUrls = new UITextBox();
            this.SuspendLayout();
            this.Tab1.Controls.Add(this.TabOptions);
            this.Tab1.Controls.Add(this.TabFilters);
            this.Tab1.Dock = DockStyle.Fill;
            this.TabOptions.Controls.Add(this.LblLogin);
            this.TabOptions.Controls.Add(this.LblUsername);
            this.TabOptions.Controls.Add(this.Username);
            this.TabOptions.Controls.Add(this.LblPassword);
            this.TabOptions.Controls.Add(this.Password);
            this.TabOptions.Controls.Add(this.LblOptions);
            this.TabOptions.Controls.Add(this.IsSaveOnlyHasPhone);
            this.TabOptions.Controls.Add(this.LblPhoneFormat);
            this.TabOptions.Controls.Add(this.PhoneFormat);
            this.TabOptions.Controls.Add(this.LblFilterPhoneInitial);
            this.TabOptions.Controls.Add(this.FilterPhoneInitial);
            this.TabOptions.Controls.Add(this.FilterPhoneInitialInfo);
            this.TabOptions.Controls.Add(this.LblInterval);
            this.TabOptions.Controls.Add(this.LblIntervalList);
            this.TabOptions.Controls.Add(this.IntervalListMin);
            this.TabOptions.Controls.Add(this.uiLabel11);
            this.TabOptions.Controls.Add(this.IntervalListMax);
            this.TabOptions.Controls.Add(this.LblSecond1);
            this.TabOptions.Controls.Add(this.LblIntervalNextPage);
            this.TabOptions.Controls.Add(this.IntervalNextPageMin);
            this.TabOptions.Controls.Add(this.uiLabel7);
            this.TabOptions.Controls.Add(this.IntervalNextPageMax);
            this.TabOptions.Controls.Add(this.LblSecond2);
            this.TabOptions.Controls.Add(this.LblIntervalDetail);
            this.TabOptions.Controls.Add(this.IntervalDetailMin);
            this.TabOptions.Controls.Add(this.uiLabel1);
            this.TabOptions.Controls.Add(this.IntervalDetailMax);
            this.TabOptions.Controls.Add(this.LblSecond3);
            this.TabOptions.Controls.Add(this.BtnReset);
            this.TabFilters.Controls.Add(this.LblFilterUrls);
            this.TabFilters.Controls.Add(this.FilterUrls);
            this.LblLogin.Location = new Point(10, 10);
            this.LblUsername.Location = new Point(20, 40);
            this.Username.Location = new Point(130, 37);
            this.Username.Size = new Size(200, 23);
            this.Username.TextChanged += new EventHandler(this.Username_TextChanged);
            this.LblPassword.Location = new Point(20, 70);
            this.Password.Location = new Point(130, 67);
            this.Password.Size = new Size(200, 23);
            this.Password.PasswordChar = '*';
            this.Password.TextChanged += new EventHandler(this.Password_TextChanged);
            this.LblOptions.Location = new Point(10, 105);
            this.IsSaveOnlyHasPhone.Location = new Point(20, 130);
            this.IsSaveOnlyHasPhone.Size = new Size(400, 23);
            this.IsSaveOnlyHasPhone.CheckedChanged += new EventHandler(this.IsSaveOnlyHasPhone_CheckedChanged);
            this.LblPhoneFormat.Location = new Point(20, 160);
            this.LblPhoneFormat.Text = "Phone format";
            this.PhoneFormat.Location = new Point(130, 157);
            this.PhoneFormat.Size = new Size(200, 23);
            this.PhoneFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            this.PhoneFormat.Items.AddRange(new object[] {
            "999-999-9999",
            "(999) 999-9999",
            "999 999 9999",
            "9999999999"});
            this.PhoneFormat.SelectedIndexChanged += new EventHandler(this.PhoneFormat_SelectedIndexChanged);
            this.LblFilterPhoneInitial.Location = new Point(20, 190);
            this.LblFilterPhoneInitial.Text = "Phone initials";
            this.FilterPhoneInitial.Location = new Point(130, 187);
            this.FilterPhoneInitial.Size = new Size(200, 23);
            this.FilterPhoneInitial.TextChanged += new EventHandler(this.FilterPhoneInitial_TextChanged);
            this.FilterPhoneInitialInfo.Location = new Point(130, 215);
            this.FilterPhoneInitialInfo.Size = new Size(420, 23);
            this.LblInterval.Location = new Point(10, 245);
            this.LblIntervalList.Location = new Point(20, 275);
            this.LblIntervalList.Size = new Size(170, 23);
            this.IntervalListMin.Location = new Point(200, 272);
            this.IntervalListMin.Size = new Size(50, 23);
            this.IntervalListMin.TextChanged += new EventHandler(this.Interval_TextChanged);
            this.uiLabel11.Location = new Point(255, 275);
            this.uiLabel11.Size = new Size(15, 23);
            this.uiLabel11.Text = "-";
            this.IntervalListMax.Location = new Point(275, 272);
            this.IntervalListMax.Size = new Size(50, 23);
            this.IntervalListMax.TextChanged += new EventHandler(this.Interval_TextChanged);
            this.LblSecond1.Location = new Point(335, 275);
            this.LblIntervalNextPage.Location = new Point(20, 305);
            this.LblIntervalNextPage.Size = new Size(170, 23);
            this.IntervalNextPageMin.Location = new Point(200, 302);
            this.IntervalNextPageMin.Size = new Size(50, 23);
            this.IntervalNextPageMin.TextChanged += new EventHandler(this.Interval_TextChanged);
            this.uiLabel7.Location = new Point(255, 305);
            this.uiLabel7.Size = new Size(15, 23);
            this.uiLabel7.Text = "-";
            this.IntervalNextPageMax.Location = new Point(275, 302);
            this.IntervalNextPageMax.Size = new Size(50, 23);
            this.IntervalNextPageMax.TextChanged += new EventHandler(this.Interval_TextChanged);
            this.LblSecond2.Location = new Point(335, 305);
            this.LblIntervalDetail.Location = new Point(20, 335);
            this.LblIntervalDetail.Size = new Size(170, 23);
            this.IntervalDetailMin.Location = new Point(200, 332);
            this.IntervalDetailMin.Size = new Size(50, 23);
            this.IntervalDetailMin.TextChanged += new EventHandler(this.Interval_TextChanged);
            this.uiLabel1.Location = new Point(255, 335);
            this.uiLabel1.Size = new Size(15, 23);
            this.uiLabel1.Text = "-";
            this.IntervalDetailMax.Location = new Point(275, 332);
            this.IntervalDetailMax.Size = new Size(50, 23);
            this.IntervalDetailMax.TextChanged += new EventHandler(this.Interval_TextChanged);
            this.LblSecond3.Location = new Point(335, 335);
            this.BtnReset.Location = new Point(20, 370);
            this.BtnReset.Size = new Size(150, 25);
            this.BtnReset.Click += new EventHandler(this.BtnReset_Click);
            this.LblFilterUrls.Location = new Point(10, 10);
            this.LblFilterUrls.Size = new Size(560, 23);
            this.FilterUrls.Location = new Point(10, 35);
            this.FilterUrls.Size = new Size(560, 330);
            this.FilterUrls.Multiline = true;
            this.FilterUrls.TextChanged += new EventHandler(this.FilterUrls_TextChanged);
            this.ClientSize = new Size(600, 450);
            this.Controls.Add(this.Tab1);
            this.Name = "FrmNeumBihComSetting";
            this.Load += new EventHandler(this.FrmNeumBihComSetting_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
