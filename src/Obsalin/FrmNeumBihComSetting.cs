/*
 * Settings form that edits the session's live configuration. The load handler copies Session.Cfg
 * into the controls through SetCfg, then raises SdhInit so the change handlers start writing
 * control values back into Session.Cfg. Once that flag is set, Reset pushes a fresh AppSettings
 * through SetCfg, and the same handlers copy its values into the session. The phone-initials info
 * label is rebuilt from the phone format and the initials whenever either one changes after load.
 */
namespace Obsalin
{
    using System;
    using Sunny.UI;
    using System.Collections.Generic;

    public partial class FrmNeumBihComSetting : UIEditForm
    {
        private AppSession Session;
        /// <summary>
        /// Stays false while the load handler fills the controls, so the guarded change handlers
        /// neither write back nor rebuild the info label during that fill. After it turns true,
        /// every later SetCfg call does write through.
        /// </summary>
        private bool SdhInit = false;
        private System.ComponentModel.IContainer components = null;
        private UITabControl Tab1;
        private System.Windows.Forms.TabPage TabOptions;
        private System.Windows.Forms.TabPage TabFilters;
        private UITextBox FilterUrls;
        private UILabel LblFilterUrls;
        private UILabel LblSecond1;
        private UITextBox IntervalListMin;
        private UILabel LblIntervalList;
        private UILabel uiLabel11;
        private UITextBox IntervalListMax;
        private UILabel uiLabel7;
        private UITextBox IntervalNextPageMax;
        private UILabel LblSecond2;
        private UITextBox IntervalNextPageMin;
        private UILabel LblIntervalNextPage;
        private UILabel uiLabel1;
        private UITextBox IntervalDetailMax;
        private UILabel LblSecond3;
        private UITextBox IntervalDetailMin;
        private UILabel LblIntervalDetail;
        private UISymbolButton BtnReset;
        private UITextBox Password;
        private UILabel LblPassword;
        private UITextBox Username;
        private UILabel LblUsername;
        private UILabel LblLogin;
        private UILabel LblInterval;
        private UILabel LblOptions;
        private UICheckBox IsSaveOnlyHasPhone;
        private UILabel FilterPhoneInitialInfo;
        private UITextBox FilterPhoneInitial;
        private UILabel LblPhoneFormat;
        private UILabel LblFilterPhoneInitial;
        private UIComboBox PhoneFormat;

        public FrmNeumBihComSetting(AppSession session)
        {
            this.InitializeComponent();
            this.Session = session;
            this.TabOptions.BackColor = this.BackColor;
            this.TabFilters.BackColor = this.BackColor;
            // Adds the form to App.TranslateForms, then applies the current language text once.
            App.TranslateForms.Add(this);
            this.TranslateForm();
        }
        private void PhoneFormat_SelectedIndexChanged(
            object sender,
            EventArgs e
        )
        {
            // This runs without the SdhInit guard, so the SelectedIndex assignment in SetCfg
            // stores the format text even during load. Only the label rebuild waits for the flag.
            this.Session.Cfg.PhoneFormat = this.PhoneFormat.Text;
            if (this.SdhInit)
                this.SetFilterPhoneInitial();
        }

        private void FrmNeumBihComSetting_Load(
            object sender,
            EventArgs e
        )
        {
            // The order matters: the controls are filled while SdhInit is false, and only then is
            // the flag set. Because the guarded handlers skipped the label during the fill, it is
            // built once here explicitly.
            this.SetCfg(this.Session.Cfg);
            this.SdhInit = true;
            this.SetFilterPhoneInitial();
        }

        private void BtnReset_Click(
            object sender,
            EventArgs e
        )
        {
            // Because SdhInit is already true, each control that SetCfg changes raises its
            // handler, which copies the default into Session.Cfg.
            var cfg = new AppSettings();
            SetCfg(cfg);
        }
        private void IsSaveOnlyHasPhone_CheckedChanged(
            object sender,
            EventArgs e
        )
        {
            this.Session.Cfg.IsSaveOnlyHasPhone = this.IsSaveOnlyHasPhone.Checked;
        }
        private void FilterPhoneInitial_TextChanged(
            object sender,
            EventArgs e
        )
        {
            if (this.SdhInit)
                this.SetFilterPhoneInitial();
        }
        private void Username_TextChanged(
            object sender,
            EventArgs e
        )
        {
            if (this.SdhInit)
                this.Session.Cfg.Username = this.Username.Text;
        }
        private void Password_TextChanged(
            object sender,
            EventArgs e
        )
        {
            // The session keeps the password only in encrypted form. SetCfg decrypts it with the
            // same Module1.SERT call, so both calls must use matching arguments.
            if (this.SdhInit)
                this.Session.Cfg.Password = this.Password.Text.Encrypt(Module1.SERT(@"ꕝ", 1601339842));
        }
        private void Interval_TextChanged(
            object sender,
            EventArgs e
        )
        {
            if (!this.SdhInit)
                return;
            // Any single box change re-reads all six intervals. A box that does not parse keeps
            // its previous value: if the box reads "abc", the stored value stays as it was, and
            // "12" stores 12.
            var cfg = this.Session.Cfg;
            cfg.IntervalListMin = Seconds(this.IntervalListMin, cfg.IntervalListMin);
            cfg.IntervalListMax = Seconds(this.IntervalListMax, cfg.IntervalListMax);
            cfg.IntervalNextPageMin = Seconds(this.IntervalNextPageMin, cfg.IntervalNextPageMin);
            cfg.IntervalNextPageMax = Seconds(this.IntervalNextPageMax, cfg.IntervalNextPageMax);
            cfg.IntervalDetailMin = Seconds(this.IntervalDetailMin, cfg.IntervalDetailMin);
            cfg.IntervalDetailMax = Seconds(this.IntervalDetailMax, cfg.IntervalDetailMax);
        }
        /// <summary>The box's whole seconds, or current while it holds no number.</summary>
        private static int Seconds(UITextBox box, int current)
        {
            // With the default integer style, int.TryParse accepts surrounding whitespace and a
            // sign, so " 7 " reads as 7. Text beyond the int range fails and keeps current.
            return int.TryParse(box.Text, out int seconds) ? seconds : current;
        }
        private void FilterUrls_TextChanged(
            object sender,
            EventArgs e
        )
        {
            if (this.SdhInit)
                this.Session.Cfg.FilterUrls = this.FilterUrls.Text;
        }
        public void SetCfg(
            AppSettings cfg
        )
        {
            Username.Text = cfg.Username;
            // The box is cleared first so that an empty stored password shows as empty instead of
            // leaving earlier text. Only a non-empty value is decrypted.
            Password.Text = "";
            if (!string.IsNullOrEmpty(cfg.Password))
                Password.Text = cfg.Password.Decrypt(Module1.SERT(@"ꕝ", 1601339842));
            FilterPhoneInitial.Text = cfg.FilterPhoneInitial;
            this.PhoneFormat.SelectedIndex = this.PhoneFormat.FindStringExact(cfg.PhoneFormat);
            this.IsSaveOnlyHasPhone.Checked = cfg.IsSaveOnlyHasPhone;
            this.IntervalListMin.Text = cfg.IntervalListMin.ToString();
            this.IntervalListMax.Text = cfg.IntervalListMax.ToString();
            this.IntervalNextPageMin.Text = cfg.IntervalNextPageMin.ToString();
            this.IntervalNextPageMax.Text = cfg.IntervalNextPageMax.ToString();
            this.IntervalDetailMin.Text = cfg.IntervalDetailMin.ToString();
            this.IntervalDetailMax.Text = cfg.IntervalDetailMax.ToString();
            this.FilterUrls.Text = cfg.FilterUrls;
        }
        public void TranslateForm()
        {
            // Reads the current language object once and assigns captions from it. The form title,
            // the options tab and the options label all share lc.Options, and the three seconds
            // labels share lc.Seconds.
            var lc = BaseConfig<CT>.Current;
            Text = lc.Options;
            TabOptions.Text = lc.Options;
            TabFilters.Text = lc.Filters;
            this.LblLogin.Text = lc.Login;
            this.LblUsername.Text = lc.Username;
            this.LblPassword.Text = lc.Password;
            this.LblOptions.Text = lc.Options;
            this.IsSaveOnlyHasPhone.Text = lc.IsSaveOnlyHasPhone;
            this.LblInterval.Text = lc.Interval;
            this.LblIntervalList.Text = lc.GetList;
            this.LblIntervalNextPage.Text = lc.NextPage;
            this.LblIntervalDetail.Text = lc.GetDetail;
            this.LblSecond1.Text = lc.Seconds;
            this.LblSecond2.Text = lc.Seconds;
            this.LblSecond3.Text = lc.Seconds;
            this.LblFilterUrls.Text = lc.FilterBlockedUrls;
            this.BtnReset.Text = lc.ResetDefault;
        }

        public void SetFilterPhoneInitial()
        {
            // info keeps this starting value when the format or initials are empty, or when an
            // exception occurs.
            string info = Module1.SERT("", 565751449);
            try
            {
                // Removes a fixed character from the initials and stores the result in the config.
                // Writing the text back can raise the initials change handler, which calls this
                // method again; that second pass finds nothing to remove.
                this.FilterPhoneInitial.Text = this.FilterPhoneInitial.Text.Replace(Module1.SERT("朒", 1153918773), "");
                this.Session.Cfg.FilterPhoneInitial = this.FilterPhoneInitial.Text;
                if (!string.IsNullOrEmpty(this.PhoneFormat.Text) && !string.IsNullOrEmpty(this.FilterPhoneInitial.Text))
                {
                    // The prefix is the part of the format text between two fixed markers.
                    string prefix = StringHelper.GetBetween(this.PhoneFormat.Text, Module1.SERT("샔", 1211875580), Module1.SERT("信", 1732333512));
                    if (!string.IsNullOrEmpty(this.FilterPhoneInitial.Text))
                    {
                        // StringSplitOptions.None keeps empty entries, so two adjacent separators
                        // yield an empty initial. That entry becomes the prefix followed directly
                        // by the suffix.
                        string[] initials = this.FilterPhoneInitial.Text.Split(Module1.SERT("᪆", 705174205), StringSplitOptions.None);
                        List<string> phones = new List<string>();
                        foreach (string initial in initials)
                            phones.Add(prefix + initial + Module1.SERT("뀒뀒", 1106686058));
                        info = string.Join(Module1.SERT("鲣鲯", 366517391), phones);
                    }
                }
            }
            catch (Exception e)
            {
                App.Debug(Module1.SERT("", 1541150377) + e.Message, Module1.SERT("ᱲ᱅᱅᱘᱅", 793582647));
            }
            // This assignment sits outside the try, so the label is updated even after a logged
            // exception. It shows info followed by the localized PhoneInitial text.
            this.FilterPhoneInitialInfo.Text = info + Module1.SERT("罞罐", 959217520) + BaseConfig<CT>.Current.PhoneInitial;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container only on an explicit dispose, then lets the
            // base form release the rest.
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }
    }
}
