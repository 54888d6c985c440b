using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Obsalin.Model;

namespace Obsalin.Component
{
    /// <summary>
    /// Once started, keeps each response of the browser that is a JSON list of offers, by its URL.
    /// </summary>
    public class RequestInterceptCommunicator
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        private bool _started;

        public static RequestInterceptCommunicator Instance { get; } = new RequestInterceptCommunicator();

        public Dictionary<string, List<OfferDto>> inteceptEventList { get; } = new Dictionary<string, List<OfferDto>>();

        public void StartIntercept()
        {
            _started = true;
        }

        /// <summary>Listens to the browser that the control has now.</summary>
        public void Attach(Microsoft.Web.WebView2.WinForms.WebView2 webView)
        {
            webView.CoreWebView2.WebResourceResponseReceived += OnResponse;
        }

        private async void OnResponse(object sender, CoreWebView2WebResourceResponseReceivedEventArgs e)
        {
            if (!_started)
                return;
            try
            {
                using (var reader = new StreamReader(await e.Response.GetContentAsync()))
                    inteceptEventList[e.Request.Uri] = JsonConvert.DeserializeObject<List<OfferDto>>(await reader.ReadToEndAsync(), Settings);
            }
            catch (Exception)
            {
                // Not a JSON list of offers, or a response without a body: nothing to keep.
            }
        }
    }
}
