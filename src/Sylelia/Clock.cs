using System;

namespace Sylelia
{
    /// <summary>
    /// Stoppuhr.
    /// </summary>
    /// <remarks>
    /// Ermöglicht das Stoppen von Zeitspannen.
    /// </remarks>
    public struct Clock
    {
        private bool _isStarted;
        private DateTime _startTime;
        private TimeSpan _span;

        /// <summary>
        /// Stoppuhr anlegen.
        /// </summary>
        /// <param name="_start">
        /// <c>true</c>: Start der Stoppuhr beim anlegen.<br/>
        /// <c>false</c>: Uhr ist im Stop-Zustand nach dem anlegen.
        /// </param>
        public Clock(bool _start)
        {
            _isStarted = false;
            // Start time and span are both zero until Start runs.
            _startTime = new DateTime(0);
            _span = new TimeSpan(0);

            if (_start)
            {
                Start();
            }
        }

        /// <summary>
        /// Starten.
        /// </summary>
        /// <remarks>
        /// Setzt die Zeit auf 0 und startet die Uhr.
        /// </remarks>
        public void Start()
        {
            _startTime = DateTime.Now;
            _span = new TimeSpan(0);
            _isStarted = true;
        }

        /// <summary>
        /// Anhalten.
        /// </summary>
        /// <remarks>
        /// Hält die Uhr an; die bis dahin gemessene Zeit bleibt erhalten.
        /// </remarks>
        public void Stop()
        {
            if (_isStarted)
            {
                // The measured span is frozen here; Value returns it until the next Start.
                _span = DateTime.Now - _startTime;
                _isStarted = false;
            }
        }

        /// <summary>
        /// Setzt die Zeit zurück auf 0.
        /// </summary>
        /// <remarks>
        /// Der Laufzustand der Uhr bleibt unverändert.
        /// </remarks>
        public void Reset()
        {
            // Only the start time moves, so a running clock keeps running from zero, while a
            // stopped clock shows zero.
            _startTime = DateTime.Now;
            _span = new TimeSpan(0);
        }

        /// <summary>
        /// Aktueller Zeitwert.
        /// </summary>
        /// <value>
        /// Wenn die Uhr in <c>Start()</c> läuft, wird die aktuelle Zeit seit dem letzen <c>Start()</c> zurück gegeben.<br/>
        /// Sonst wird die zuvor messen Zeit zurückgegeben (Zeit bleibt stehen).
        /// </value>
        public TimeSpan Value
        {
            get
            {
                // Uses the wall clock, so changing the system time shifts or can negate a running
                // measurement.
                return _isStarted ? DateTime.Now - _startTime : _span;
            }
        }

        /// <summary>
        /// Aktueller Zeitwert in Millisekunden.
        /// </summary>
        /// <remarks>
        /// Wenn die Uhr in <c>Start()</c> läuft,
        /// wird die aktuelle Zeit seit dem letzen <c>Start()</c> zurück gegeben.<br/>
        /// Sonst wird die zuvor messene Zeit zurückgegeben (Zeit bleibt stehen).
        /// </remarks>
        /// <value>
        /// Zeit (in Millisekunden)
        /// </value>
        public uint TotalMilliseconds
        {
            get
            {
                TimeSpan d = Value;
                // Rounds to whole milliseconds, e.g. 1.6 ms gives 2; a negative span or one past
                // UInt32.MaxValue ms (about 49.7 days) throws OverflowException.
                return Convert.ToUInt32(d.TotalMilliseconds);
            }
        }

        /// <summary>
        /// Uhr in <c>Start()</c>.
        /// </summary>
        /// <value><c>true</c> die Uhr läuft.</value>
        public bool IsStarted
        {
            get { return _isStarted; }
        }
    }
}
