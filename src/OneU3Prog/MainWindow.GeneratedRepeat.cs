namespace OneU3Prog {
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using MahApps.Metro.Controls;


    public partial class MainWindow : MetroWindow, INotifyPropertyChanged, IComponentConnector, IStyleConnector {

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.mainWindowSelf = ((OneU3Prog.MainWindow)(target));
            this.mainWindowSelf.Closing += new System.ComponentModel.CancelEventHandler(this.MetroWindow_Closing);
            this.mainWindowSelf.Closed += new System.EventHandler(this.MetroWindow_Closed);
            this.mainWindowSelf.Loaded += new System.Windows.RoutedEventHandler(this.MetroWindow_Loaded);
            return;
            case 2:
            this.statusImage = ((System.Windows.Controls.Image)(target));
            return;
            case 3:
            this.versionTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 4:
            this.statusTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 5:
            this.progressBar = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 6:
            this.MainGrid2 = ((System.Windows.Controls.Grid)(target));
            return;
            case 7:
            this.contentGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 8:
            this.basisTab = ((System.Windows.Controls.TabItem)(target));
            return;
            case 9:
            this.basisInfoText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 10:
            this.basisSerialText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 11:
            this.basisVersionText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 12:
            this.basisDateText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 13:
            this.basisStateText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 14:
            this.basisTypeText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 15:
            this.basisNameText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 16:
            this.basisLogBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 17:
            this.nwTab = ((System.Windows.Controls.TabItem)(target));
            return;
            case 18:
            this.settingsTab = ((System.Windows.Controls.TabItem)(target));
            return;
            case 19:
            this.settingsLabelA = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 20:
            this.settingsLabelB = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 21:
            this.AmemListView = ((System.Windows.Controls.ListView)(target));
            return;
            case 22:
            this.memoryTab = ((System.Windows.Controls.TabItem)(target));
            return;
            case 23:
            this.memoryLabelA = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 24:
            this.memoryLabelB = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 25:
            this.memoryLabelC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 26:
            this.memoryLabelD = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 27:
            this.EmemListView = ((System.Windows.Controls.ListView)(target));
            return;
            case 28:
            this.kdfTab = ((System.Windows.Controls.TabItem)(target));
            return;
            case 29:
            this.kdfLabelA = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 30:
            this.kdfLabelB = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 31:
            this.kdfLabelC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 32:
            this.kdfLabelD = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 33:
            this.DmemListView = ((System.Windows.Controls.ListView)(target));
            return;
            case 34:
            this.stateTab = ((System.Windows.Controls.TabItem)(target));
            return;
            case 35:
            this.stateLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 36:
            this.zusatzTab = ((System.Windows.Controls.TabItem)(target));
            return;
            case 37:
            this.zusatzLabelA = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 38:
            this.zusatzLabelB = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 39:
            this.MainGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 40:
            this.tbKDFBasisDescription = ((System.Windows.Controls.TextBox)(target));
            this.tbKDFBasisDescription.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.tbKDFBasisDescription_TextChanged);
            return;
            case 41:
            this.zusatzLabelC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 42:
            this.zusatzLabelD = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 43:
            this.zusatzLabelE = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 44:
            this.comboBoxA = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 45:
            this.comboBoxB = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 46:
            this.comboBoxC = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 47:
            this.comboBoxD = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 48:
            this.comboBoxE = ((System.Windows.Controls.ComboBox)(target));
            this.comboBoxE.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.cbAE_SelectionChanged);
            return;
            case 49:
            this.comboBoxF = ((System.Windows.Controls.ComboBox)(target));
            this.comboBoxF.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.cbNW_SelectionChanged);
            return;
            case 50:
            this.comboBoxG = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 51:
            this.groupBoxA = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 52:
            this.numericA = ((MahApps.Metro.Controls.NumericUpDown)(target));
            return;
            case 53:
            this.groupBoxB = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 54:
            this.PrimaryGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 55:
            this.SecondaryGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 56:
            this.SensorGroupBox = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 57:
            this.textBoxA = ((System.Windows.Controls.TextBox)(target));
            return;
            case 58:
            this.textBoxB = ((System.Windows.Controls.TextBox)(target));
            return;
            case 59:
            this.textBoxC = ((System.Windows.Controls.TextBox)(target));
            this.textBoxC.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.OnlyHexTextBox_PreviewTextInput);
            return;
            case 60:
            this.textBoxD = ((System.Windows.Controls.TextBox)(target));
            this.textBoxD.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.OnlyHexTextBox_PreviewTextInput);
            return;
            case 61:
            this.textBoxE = ((System.Windows.Controls.TextBox)(target));
            this.textBoxE.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.OnlyHexTextBox_PreviewTextInput);
            return;
            case 62:
            this.textBoxF = ((System.Windows.Controls.TextBox)(target));
            this.textBoxF.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.OnlyHexTextBox_PreviewTextInput);
            return;
            case 63:
            this.textBoxG = ((System.Windows.Controls.TextBox)(target));
            this.textBoxG.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.OnlyHexAndDotTextBox_PreviewTextInput);
            return;
            case 64:
            this.numericB = ((MahApps.Metro.Controls.NumericUpDown)(target));
            return;
            case 65:
            this.numericC = ((MahApps.Metro.Controls.NumericUpDown)(target));
            return;
            case 66:
            this.textBoxH = ((System.Windows.Controls.TextBox)(target));
            return;
            case 67:
            this.textBoxI = ((System.Windows.Controls.TextBox)(target));
            return;
            case 68:
            this.textBoxJ = ((System.Windows.Controls.TextBox)(target));
            return;
            case 69:
            this.textBoxK = ((System.Windows.Controls.TextBox)(target));
            return;
            case 70:
            this.textBoxL = ((System.Windows.Controls.TextBox)(target));
            return;
            case 71:
            this.textBoxM = ((System.Windows.Controls.TextBox)(target));
            return;
            case 72:
            this.textBoxN = ((System.Windows.Controls.TextBox)(target));
            return;
            case 73:
            this.textBoxO = ((System.Windows.Controls.TextBox)(target));
            return;
            case 74:
            this.textBoxP = ((System.Windows.Controls.TextBox)(target));
            return;
            case 75:
            this.textBoxQ = ((System.Windows.Controls.TextBox)(target));
            return;
            case 76:
            this.textBoxR = ((System.Windows.Controls.TextBox)(target));
            return;
            case 77:
            this.textBoxS = ((System.Windows.Controls.TextBox)(target));
            return;
            case 78:
            this.textBoxT = ((System.Windows.Controls.TextBox)(target));
            return;
            case 79:
            this.textBoxU = ((System.Windows.Controls.TextBox)(target));
            return;
            case 80:
            this.textBoxV = ((System.Windows.Controls.TextBox)(target));
            return;
            case 81:
            this.textBoxW = ((System.Windows.Controls.TextBox)(target));
            return;
            case 82:
            this.textBoxX = ((System.Windows.Controls.TextBox)(target));
            return;
            case 83:
            this.textBoxY = ((System.Windows.Controls.TextBox)(target));
            return;
            case 84:
            this.textBoxZ = ((System.Windows.Controls.TextBox)(target));
            return;
            case 85:
            this.textBoxAA = ((System.Windows.Controls.TextBox)(target));
            return;
            case 86:
            this.textBoxAB = ((System.Windows.Controls.TextBox)(target));
            return;
            case 87:
            this.groupBoxD = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 88:
            this.dataGridA = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 93:
            this.dataGridB = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 99:
            this.dataGridC = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 104:
            this.dataGridD = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 110:
            this.dataGridE = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 115:
            this.dataGridF = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 121:
            this.dataGridG = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 126:
            this.dataGridH = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 132:
            this.logTab = ((System.Windows.Controls.TabItem)(target));
            return;
            case 133:
            this.logLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 134:
            this.logGroup = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 135:
            this.deviceStateView = ((System.Windows.Controls.ListView)(target));
            return;
            case 136:
            this.logGridView = ((System.Windows.Controls.GridView)(target));
            return;
            case 137:
            this.logGroupB = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 138:
            this.StateGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 139:
            this.bmzPrimaryBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 140:
            this.bmzSecondaryBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 141:
            this.HexDumpListBox = ((System.Windows.Controls.ListBox)(target));
            return;
            case 142:
            this.timeTab = ((System.Windows.Controls.TabItem)(target));
            return;
            case 143:
            this.timeLabelA = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 144:
            this.timeLabelB = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 145:
            this.timeLabelC = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 146:
            this.timeLabelD = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 147:
            this.timeLabelE = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 148:
            this.timeLabelF = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 149:
            this.timeLabelG = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 150:
            this.timeLabelH = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 151:
            this.timeLabelI = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 152:
            this.ClockTimePicker = ((MahApps.Metro.Controls.TimePicker)(target));
            return;
            case 153:
            this.timeLabelJ = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 154:
            this.DateInput = ((System.Windows.Controls.DatePicker)(target));
            return;
            case 155:
            this.ExpanderSplitter = ((System.Windows.Controls.GridSplitter)(target));
            return;
            case 156:
            this.DetailsExpander = ((System.Windows.Controls.Expander)(target));
            return;
            case 157:
            this.expanderTextBox = ((System.Windows.Controls.TextBox)(target));
            this.expanderTextBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.tbReport_TextChanged);
            return;
            case 158:
            this.expanderLabel = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this.isComponentLoaded = true;
        }
    }
}
