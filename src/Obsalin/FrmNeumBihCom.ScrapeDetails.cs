/*
 * Visits each queued target page in a WebView2 browser, reads a business lead's name, address,
 * location, phones, hours and photo from the page, normalises the text, and stores each new lead
 * in Result. The loop works on a snapshot of Session.Targets and removes each URL from the live
 * list once it is handled, saving the session after every stored lead. Session.IsProcessing is
 * checked between steps so the run can stop early. When every target is done, it stops scraping,
 * waits briefly for pending results, and shows a completion dialog.
 */
using Mapster;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using WebView2.DevTools.Dom;

namespace Obsalin
{
	public partial class FrmNeumBihCom : FrmWithCallBack
	{

		/// <summary>
		/// The step counter records how far the current page got, so the catch block can report the
		/// stage where an exception was thrown.
		/// </summary>
		private async Task ScrapeDetails()
		{
			int step = 0;
			Session.LastProcess = Module1.SERT("", 276460842);
			string lastUrl = "";
			try
			{
				step = 1;
				int index = 0;
				int total = Session.Targets.Count;
				// Invoke runs the progress bar setup on the UI thread, because this method
				// continues on other contexts after awaits.
				Invoke(new Action(() =>
				{
					Progres.Maximum = total;
					Progres.Value = 0;
				}));
				step = 2;
				// Iterating a copy matters because the loop body calls Session.Targets.RemoveAll,
				// which would invalidate an enumerator over the live list.
				List<LeadTarget> targets = Session.Targets.ToList();
				foreach (LeadTarget target in targets)
				{
					// Returning here or at the later IsProcessing checks skips the completion
					// steps, so a stopped run shows no success dialog.
					if (!Session.IsProcessing)
						return;
					step = 3;
					Lead dt = target.Adapt<Lead>();
					index++;
					lastUrl = dt.Url;
					AddLog(string.Format(Module1.SERT("", 920440611), CT.Current.GetDetail, index, total, dt.Name), Module1.SERT("괅괢괪괣", 974040396), true);
					await Browser.NavigateAndWaitAsync(dt.Url, 30000);
					await Task.Delay(500);
					if (!Session.IsProcessing)
						return;
					step = 4;
					// Name is cleared so that a page without the name element falls through to the
					// default name assigned further down, instead of keeping the adapted value.
					dt.Name = null;
					await Task.Delay(3500);

					step = 8;
					HtmlElement nameElement = await WebView2Helper.FindElementSafe(Driver, Module1.SERT("", 1053318320), true);
					if (nameElement != null)
						dt.Name = await nameElement.GetAttributeAsync(Module1.SERT("⢫⢶⢫⢳⢺", 1835280607));

					step = 9;
					await Task.Delay(1000);

					step = 10;
					HtmlElement addressElement = await WebView2Helper.FindElementSafe(Driver, Module1.SERT("", 156720645), true);
					if (addressElement != null)
						dt.Address = await addressElement.GetAttributeAsync(Module1.SERT("", 616248922));

					HtmlElement cityElement = await WebView2Helper.FindElementSafe(Driver, Module1.SERT("", 722766029), true);
					if (cityElement != null)
						dt.City = await cityElement.GetInnerTextAsync();

					HtmlElement postalElement = await WebView2Helper.FindElementSafe(Driver, Module1.SERT("", 2063200257), true);
					if (postalElement != null)
						dt.Postal = await postalElement.GetInnerTextAsync();

					// The meta element is read only when the visible postal element was missing or
					// empty.
					if (string.IsNullOrEmpty(dt.Postal))
					{
						HtmlElement postalMeta = await WebView2Helper.FindElementSafe(Driver, Module1.SERT("ڑڑۓۛۊ۟ۥ۾ۗۊۛۓێیۑێڃڙێۑۍۊ۟ے۽ۑۚۛڙۣ", 1914308286), true);
						if (postalMeta != null)
							dt.Postal = await postalMeta.GetAttributeAsync(Module1.SERT("", 732444793));
					}

					HtmlElement stateElement = await WebView2Helper.FindElementSafe(Driver, Module1.SERT("", 1322291013), true);
					if (stateElement != null)
					{
						dt.State = await stateElement.GetInnerTextAsync();
						dt.State = dt.State.ReplaceByEmpty(new[] { Module1.SERT("", 1908732131) });
					}

					step = 11;
					HtmlElement mapElement = await WebView2Helper.FindElementSafe(Driver, Module1.SERT("✾✾❵❸❧❊❑❥❸❥❽❴✬✶❂❥❣❴❴❥✱❧❸❴❦✶❌", 960767761), true);
					if (mapElement != null)
					{
						string coordinates = await mapElement.GetAttributeAsync(Module1.SERT("", 1095145314));
						// GetBefore and GetAfter split the attribute value at one separator,
						// giving its two halves to Latitude and Longitude.
						dt.Latitude = coordinates.GetBefore(Module1.SERT("넀", 642822444));
						dt.Longitude = coordinates.GetAfter(Module1.SERT("ꈑ", 2084872765));
					}

					HtmlElement contactElement = await WebView2Helper.FindElementSafe(Driver, Module1.SERT("", 1731249085), true);
					if (contactElement != null)
						await contactElement.ScrollIntoViewIfNeededAsync(null);

					HtmlElement showPhoneButton = await WebView2Helper.FindElementSafe(Driver, Module1.SERT("", 1345252626), true);
					if (showPhoneButton != null)
					{
						// After each click the method waits 3 seconds so the page can reveal the
						// number before the phone element is read.
						await showPhoneButton.EvaluateFunctionAsync(Module1.SERT("↦⇣⇾⇽⇣↦⇭↠↯↪↠↨⇫⇪", 1303847363));
						await Task.Delay(3000);
					}

					HtmlElement showPhoneButton2 = await WebView2Helper.FindElementSafe(Driver, Module1.SERT("", 1458641909), true);
					if (showPhoneButton2 != null)
					{
						await showPhoneButton2.EvaluateFunctionAsync(Module1.SERT("ᾓῖΉῈῖᾓῘᾕᾚᾟᾕᾝ῞῟", 520495094));
						await Task.Delay(3000);
					}

					HtmlElement phoneElement = await WebView2Helper.FindElementSafe(Driver, Module1.SERT("", 1449497851), true);
					if (phoneElement != null)
						dt.Phone = await phoneElement.GetInnerTextAsync();

					HtmlElement hoursElement = await WebView2Helper.FindElementSafe(Driver, Module1.SERT("", 2035301858), true);
					if (hoursElement != null)
					{
						dt.OpenHours = await hoursElement.GetInnerTextAsync();
						dt.OpenHours = dt.OpenHours.Replace(Module1.SERT("㣻", 1858484466), Module1.SERT("鄰鄼", 442405148));
					}

					HtmlElement photoElement = await WebView2Helper.FindElementSafe(Driver, Module1.SERT("", 1095765236), true);
					if (photoElement != null)
						dt.Photo = await photoElement.EvaluateFunctionAsync<string>(Module1.SERT("", 488545112), photoElement);

					step = 17;
					if (string.IsNullOrEmpty(dt.Name))
						dt.Name = Module1.SERT("", 1511419043);

					if (!string.IsNullOrEmpty(dt.Address))
					{
						dt.Address = dt.Address.TrimEnd().TrimStart()
							.TrimEnd(',').TrimEnd()
							.TrimEnd(',').TrimEnd()
							.Replace(Module1.SERT("魳魳", 472882003), Module1.SERT("\uEFFB", 1326182363))
							.Replace(Module1.SERT("ꟻꟴꟻ", 549890011), Module1.SERT("\u2432\u243E", 1826432030));
					}

					// The prefix is the part of Session.Cfg.PhoneFormat between two marker
					// strings, and its length drives the comparison below.
					string prefix = StringHelper.GetBetween(Session.Cfg.PhoneFormat, Module1.SERT("ᑩ", 1575228481), Module1.SERT("縌", 549617189));
					int prefixLength = prefix.Length;

					if (!string.IsNullOrEmpty(dt.Phone))
					{
						// This is safe only because the enclosing check guarantees at least one
						// character.
						string first = dt.Phone.Substring(0, 1);
						if (first == Module1.SERT("迦", 1604292566))
							dt.Phone = dt.Phone.GetAfter(first);
						if (dt.Phone.Contains(Module1.SERT("깰", 216575579)))
						{
							// A phone containing the marker must start with the configured prefix;
							// otherwise the number is discarded. A phone shorter than prefixLength
							// makes Substring throw, which ends the whole run through the catch
							// block.
							string code = dt.Phone.Substring(0, prefixLength);
							if (code == prefix)
								dt.Phone = dt.Phone.GetAfter(code);
							else
								dt.Phone = null;
						}
					}

					if (!string.IsNullOrEmpty(dt.Phone2))
					{
						string first = dt.Phone2.Substring(0, 1);
						if (first == Module1.SERT("ᱤ", 641604692))
							dt.Phone2 = dt.Phone2.GetAfter(first);
						if (dt.Phone2.Contains(Module1.SERT("┆", 960046381)))
						{
							string code = dt.Phone2.Substring(0, prefixLength);
							if (code == prefix)
								dt.Phone2 = dt.Phone2.GetAfter(code);
							else
								dt.Phone2 = null;
						}
					}

					step = 18;
					dt.Country = Module1.SERT("", 745984552);
					dt.Search = Session.SearchKeyword;
					dt.Category = Session.Category;

					if (!string.IsNullOrEmpty(dt.Phone))
					{
						dt.Phone = dt.Phone.ReplaceByEmpty(new[]
						{
							Module1.SERT("⦍", 619522464),
							Module1.SERT("\uDD2B", 101571840),
							Module1.SERT("㋡", 1165308609),
							Module1.SERT("쎦", 2028258190),
							Module1.SERT("목", 530627200),
							Module1.SERT("ꌪ", 1106748164)
						});
						// phonePrefix is concatenated into the regex pattern without escaping, so
						// any regex metacharacters in it act as pattern syntax.
						string phonePrefix = StringHelper.GetBetween(Session.Cfg.PhoneFormat, Module1.SERT("\u0A7E", 2025065045), Module1.SERT("矮", 862025671));
						string pattern = string.Concat(Module1.SERT("\uE1A5", 1042407931), phonePrefix);
						dt.Phone = Regex.Replace(dt.Phone, pattern, Module1.SERT("\uEF9B", 1755967403));
					}

					if (!string.IsNullOrEmpty(dt.Phone2))
					{
						dt.Phone2 = dt.Phone2.ReplaceByEmpty(new[]
						{
							Module1.SERT("ꖼ", 1431741841),
							Module1.SERT("ꓟ", 440968436),
							Module1.SERT("ᝃ", 1694963555),
							Module1.SERT("逖", 1787727934),
							Module1.SERT("驽", 1297783380),
							Module1.SERT("ⷒ", 346828284)
						});
						string phonePrefix = StringHelper.GetBetween(Session.Cfg.PhoneFormat, Module1.SERT("痓", 2014868984), Module1.SERT("彬", 990732101));
						string pattern = string.Concat(Module1.SERT("⽽", 854339363), phonePrefix);
						dt.Phone2 = Regex.Replace(dt.Phone2, pattern, Module1.SERT("ﾑ", 1173290913));
					}

					step = 19;
					// Formatting runs only after the character removal and prefix replacement
					// above, so FormatPhone receives the stripped digits.
					if (!string.IsNullOrEmpty(dt.Phone))
						dt.Phone = StringHelper.FormatPhone(dt.Phone, Session.Cfg.PhoneFormat, Session.Cfg.FilterPhoneInitial);
					if (!string.IsNullOrEmpty(dt.Phone2))
						dt.Phone2 = StringHelper.FormatPhone(dt.Phone2, Session.Cfg.PhoneFormat, Session.Cfg.FilterPhoneInitial);

					// These two checks keep Phone filled whenever any number exists. For example,
					// Phone "" and Phone2 "555" makes Phone "555" and Phone2 null. If both are
					// equal, Phone2 is cleared first.
					if (dt.Phone == dt.Phone2)
						dt.Phone2 = null;
					if (string.IsNullOrEmpty(dt.Phone))
					{
						dt.Phone = dt.Phone2;
						dt.Phone2 = null;
					}

					// Leads are treated as duplicates by URL alone. Both branches remove the URL
					// from Session.Targets, but only a new lead advances the progress bar and is
					// saved.
					Lead existing = Result.Datas.Where(x => x.Url == dt.Url).FirstOrDefault();
					if (existing != null)
					{
						AddLog(string.Format(Module1.SERT("", 31870616), step, dt.Url, CT.Current.DuplicateData), Module1.SERT("砃砤砬砥", 596867146), true);
						Session.Targets.RemoveAll(x => x.Url == dt.Url);
					}
					else
					{
						step = 20;
						Session.Targets.RemoveAll(x => x.Url == dt.Url);
						Result.AddData(dt);
						Session.LastUpdate = DateTime.Now;
						// Saving after each lead keeps the stored session consistent with the
						// just-shrunk Targets list and the added data.
						SaveSession(false);
						FrmMenu.UpdateDataCount(Account, Result.Datas.Count.ToString());
						step = 21;
						Invoke(new Action(() => Progres.Value += 1));
						step = 22;
						if (Session.IsDebug)
							AddLog(JsonConvert.SerializeObject(dt), Module1.SERT("荇荠荨荡", 371884814), true);
						if (!Session.IsProcessing)
							return;
					}

					step = 23;
					// The random interval is in whole seconds between the configured minimum and
					// maximum; a value of 4 gives a 4000 ms delay. The wait also applies after a
					// duplicate.
					int intervalDetail = new RandomGenerator().RandomNumber(Session.Cfg.IntervalDetailMin, Session.Cfg.IntervalDetailMax);
					ShowWaiting(intervalDetail);
					await Task.Delay(intervalDetail * 1000);
				}

				step = 24;
				// The save timer is disabled so it cannot overwrite the final session state
				// written just below.
				StopScrape();
				timerSaveSetting.Enabled = false;
				Session.LastProcess = Module1.SERT("", 1876276124);
				Session.LastUpdate = DateTime.Now;
				SaveSession(false);

				step = 25;
				int timeout = 10000;
				// This polls up to 100 times at 100 ms, about 10 seconds, and leaves early once no
				// stored lead has Progres below 2.
				for (int i = 0; i < timeout / 100; i++)
				{
					if (Result.Datas.Count(x => x.Progres < 2) == 0)
						break;
					await Task.Delay(100);
				}

				step = 26;
				Browser.WebView.CoreWebView2.Navigate(lastUrl);
				string message = CT.Current.Completed.Replace(Module1.SERT("", 1458920589), ToolName);
				AddLog(message, Module1.SERT("﯋ﯬﯤﯭ", 1773468546), true);
				ShowSuccessDialog(message, true);
			}
			catch (Exception ex)
			{
				// Any exception ends the loop for all remaining targets; only the step number and
				// message are logged, and StopScrape is not called here.
				AddLog(string.Format(Module1.SERT("", 302368051), step, ex.Message), Module1.SERT("゙ギギコギ", 670773468), true);
			}
		}
	}
}
