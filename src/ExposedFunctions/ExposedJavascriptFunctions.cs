/*
 * These are the functions the embedded web page calls to reach Revit, each taking a resolve and a
 * reject callback as a promise pair. Every call returns at once if resolve is already disposed,
 * then forwards to the injected handler and resolves with JSON or with no value. Any exception is
 * traced and its message is passed to reject. The methods are async void, so the page learns that
 * a call has finished only through these callbacks.
 */
using CefSharp;

using Evleria.Quavolio.SearchPlugin.DTO;
using Evleria.Quavolio.SearchPlugin.Services.RevitHandlers;

using Newtonsoft.Json;

using System;
using System.ComponentModel.Composition;
using System.Diagnostics;

namespace Evleria.Quavolio.SearchPlugin.ExposedFunctions
{
    [Export(typeof(IExposedJavascriptFunctions))]
    class ExposedJavascriptFunctions : IExposedJavascriptFunctions
    {
        private readonly IRevitHandler revitHandler;

        [ImportingConstructor]
        public ExposedJavascriptFunctions(IRevitHandler revitHandler)
        {
            this.revitHandler = revitHandler;
        }

        /// <summary>
        /// Disposal is checked again after the await because the page may have navigated away while
        /// the handler was running. A null selection resolves with no argument instead of JSON.
        /// </summary>
        public async void GetSelectedElement(IJavascriptCallback resolve, IJavascriptCallback reject)
        {
            try
            {
                if (resolve.IsDisposed)
                {
                    return;
                }

                SelectedElement elem = await revitHandler.GetSelectedElement();

                if (elem == null)
                {
                    if (!resolve.IsDisposed)
                    {
                        await resolve.ExecuteAsync();
                    }
                    return;
                }

                if (!resolve.IsDisposed)
                {
                    // The element arrives as a JSON string such as {"Category":"…","Type":"Wall
                    // 1","Materials":null}, so the page must parse it.
                    await resolve.ExecuteAsync(elem.ToJson());
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Error calling JS GetSelectedElement");
                Trace.TraceError(ex.Message);
                Trace.TraceError(ex.StackTrace);

                if (!reject.IsDisposed)
                {
                    await reject.ExecuteAsync(ex.Message);
                    return;
                }
            }
        }

        public async void GetLanguage(IJavascriptCallback resolve, IJavascriptCallback reject)
        {
            try
            {
                if (resolve.IsDisposed)
                {
                    return;
                }

                // The locale is read synchronously, unlike the selection, which is awaited.
                string locale = revitHandler.GetLanguage();

                if (locale == null)
                {
                    if (!resolve.IsDisposed)
                    {
                        // A missing locale resolves with an explicit null rather than an empty
                        // call.
                        await resolve.ExecuteAsync(null);
                    }
                    return;
                }

                if (!resolve.IsDisposed)
                {
                    // The locale is serialized as a JSON string, so a value of de reaches the page
                    // as "de" with its quotes included.
                    await resolve.ExecuteAsync(JsonConvert.SerializeObject(locale));
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Error calling JS GetLanguage");
                Trace.TraceError(ex.Message);
                Trace.TraceError(ex.StackTrace);

                if (!reject.IsDisposed)
                {
                    await reject.ExecuteAsync(ex.Message);
                    return;
                }
            }
        }

        public async void SetLanguage(string locale, IJavascriptCallback resolve, IJavascriptCallback reject)
        {
            try
            {
                if (resolve.IsDisposed)
                {
                    return;
                }

                // The locale from the page is passed on as given; the handler receives it
                // unchanged.
                revitHandler.SetLanguage(locale);

                if (!resolve.IsDisposed)
                {
                    await resolve.ExecuteAsync();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Error calling JS SetLanguage");
                Trace.TraceError(ex.Message);
                Trace.TraceError(ex.StackTrace);

                if (!reject.IsDisposed)
                {
                    await reject.ExecuteAsync(ex.Message);
                }
            }
        }

        public async void OpenUrl(string url, IJavascriptCallback resolve, IJavascriptCallback reject)
        {
            try
            {
                if (resolve.IsDisposed)
                {
                    return;
                }

                // Resolves with no value once OpenURL has returned; reject is called only when
                // OpenURL throws.
                revitHandler.OpenURL(url);

                if (!resolve.IsDisposed)
                {
                    await resolve.ExecuteAsync();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Error calling JS OpenUrl");
                Trace.TraceError(ex.Message);
                Trace.TraceError(ex.StackTrace);

                if (!reject.IsDisposed)
                {
                    await reject.ExecuteAsync(ex.Message);
                }
            }
        }
    }
}
