/*
 * Publishes the current local date and time as a string, refreshed once a second. A
 * System.Threading.Timer fires on a thread-pool thread and posts each update to the given
 * synchronization context. DataAtual and its PropertyChanged event therefore change on that
 * context's thread. Dispose stops the timer.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Works
{
    [PropertyChanged.DoNotNotify]
    public class ServicoRelogio : IDisposable, INotifyPropertyChanged
    {
        private readonly Timer timer;
        private readonly SynchronizationContext synchronizationContext;
        private string dataAtual;
        public ServicoRelogio(SynchronizationContext synchronizationContext)
        {
            this.synchronizationContext = synchronizationContext;
            // A due time of 0 fires the first tick at once, then every 1000 ms.
            timer = new Timer(TimerCallback, null, 0, 1000);
        }

        public void Dispose()
        {
            timer?.Dispose();

            GC.SuppressFinalize(this);
        }

        private void TimerCallback(object state)
        {
            synchronizationContext.Post((_ =>
            {
                // The pattern joins the UI culture's short date and long time patterns with a
                // space; under pt-BR that gives "dd/MM/yyyy HH:mm:ss".
                DataAtual = DateTime.Now.ToString(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}", System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern, System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.LongTimePattern), System.Globalization.CultureInfo.CurrentCulture);
            }), null);
        }

        public string DataAtual
        {
            get => dataAtual;
            set
            {
                // Ordinal comparison means a tick that yields the same text raises no event.
                if (string.Equals(dataAtual, value, StringComparison.Ordinal)) return;
                dataAtual = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(DataAtual)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
