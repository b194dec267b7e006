#pragma warning disable 1591

namespace OneU3Prog {
    
    
    /// <summary>
    /// MetroMessageBox
    /// </summary>
    public class MetroMessageBox : MahApps.Metro.Controls.MetroWindow, System.ComponentModel.INotifyPropertyChanged, System.Windows.Markup.IComponentConnector {
        
        
        #region Fields

        private string infoText;
        
        private string windowText;
        
        private bool showOKButton;
        
        private bool showCancelButton;
        
        private bool showYesButton;
        
        private bool showNoButton;

        private MetroMessageBox.METROMESSAGEBOX_RESULT resultValue;

        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;

        #endregion


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Windows.Controls.StackPanel buttonPanel;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Windows.Controls.Button okButton;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Windows.Controls.Button cancelButton;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Windows.Controls.Button yesButton;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Windows.Controls.Button noButton;

        private bool _contentLoaded;

        public MetroMessageBox()
        {
            this.InitializeComponent();
            this.DataContext = this;
        }

        public string InfoText
        {
            get => infoText;

            set
            {
                if (value == infoText)
                    return;

                infoText = value;

                OnPropertyChanged("InfoText");
            }
        }

        public string WindowText
        {
            get => windowText;

            set
            {
                if (value == windowText)
                    return;

                windowText = value;

                OnPropertyChanged("WindowText");
            }
        }

        public bool ShowOKButton
        {
            get => showOKButton;

            set
            {
                if (value == showOKButton)
                    return;

                showOKButton = value;

                OnPropertyChanged("ShowOKButton");
            }
        }

        public bool ShowCancelButton
        {
            get => showCancelButton;

            set
            {
                if (value == showCancelButton)
                    return;

                showCancelButton = value;

                OnPropertyChanged("ShowCancelButton");
            }
        }

        public bool ShowYesButton
        {
            get => showYesButton;

            set
            {
                if (value == showYesButton)
                    return;

                showYesButton = value;

                OnPropertyChanged("ShowYesButton");
            }
        }

        public bool ShowNoButton
        {
            get => showNoButton;

            set
            {
                if (value == showNoButton)
                    return;

                showNoButton = value;

                OnPropertyChanged("ShowNoButton");
            }
        }

        public MetroMessageBox.METROMESSAGEBOX_RESULT ResultValue
        {
            get => resultValue;

            private set
            {
                if (value == resultValue)
                    return;

                resultValue = value;

                OnPropertyChanged("ResultValue");

            }
        }

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler previous;
                System.ComponentModel.PropertyChangedEventHandler current = propertyChanged;
                do
                {
                    previous = current;
                    System.ComponentModel.PropertyChangedEventHandler combined = previous + value;
                    current = System.Threading.Interlocked.CompareExchange(ref propertyChanged, combined, previous);
                } while ((object)current != (object)previous);
            }

            remove
            {
                System.ComponentModel.PropertyChangedEventHandler previous;
                System.ComponentModel.PropertyChangedEventHandler current = propertyChanged;
                do
                {
                    previous = current;
                    System.ComponentModel.PropertyChangedEventHandler reduced = previous - value;

                    current = System.Threading.Interlocked.CompareExchange(ref propertyChanged, reduced, previous);
                } while ((object)current != (object)previous);
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        protected void OnPropertyChanged(string name)
        {
            var handler = propertyChanged;

            handler?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        #endregion

        private void button1_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.ResultValue = MetroMessageBox.METROMESSAGEBOX_RESULT.OK;

            this.Close();
        }

        private void button2_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.ResultValue = MetroMessageBox.METROMESSAGEBOX_RESULT.CANCEL;

            this.Close();
        }

        private void button3_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.ResultValue = MetroMessageBox.METROMESSAGEBOX_RESULT.YES;

            this.Close();
        }
        
        private void button4_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.ResultValue = MetroMessageBox.METROMESSAGEBOX_RESULT.NO;

            this.Close();
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Wartungsprogramm;component/metromessagebox.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\MetroMessageBox.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
#line 13 "..\..\MetroMessageBox.xaml"
            this.buttonPanel = ((System.Windows.Controls.StackPanel)(target));
            
            #line default
            #line hidden
            return;
            case 2:
            this.okButton = ((System.Windows.Controls.Button)(target));
            
            #line 21 "..\..\MetroMessageBox.xaml"
            this.okButton.Click += new System.Windows.RoutedEventHandler(this.button1_Click);
            
            #line default
            #line hidden
            return;
            case 3:
            this.cancelButton = ((System.Windows.Controls.Button)(target));
            
            #line 28 "..\..\MetroMessageBox.xaml"
            this.cancelButton.Click += new System.Windows.RoutedEventHandler(this.button2_Click);
            
            #line default
            #line hidden
            return;
            case 4:
            this.yesButton = ((System.Windows.Controls.Button)(target));
            
            #line 35 "..\..\MetroMessageBox.xaml"
            this.yesButton.Click += new System.Windows.RoutedEventHandler(this.button3_Click);
            
            #line default
            #line hidden
            return;
            case 5:
            this.noButton = ((System.Windows.Controls.Button)(target));
            
            #line 42 "..\..\MetroMessageBox.xaml"
            this.noButton.Click += new System.Windows.RoutedEventHandler(this.button4_Click);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }

        #region Nested type: METROMESSAGEBOX_RESULT

        public enum METROMESSAGEBOX_RESULT
        {
            NONE,

            OK,

            YES,

            NO,

            CANCEL
        }

        #endregion
    }
}

#pragma warning restore 1591
