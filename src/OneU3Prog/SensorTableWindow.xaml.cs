/*
 * A dialog that lets the user pick one of the passed LuftSensTableObjekt entries. The constructor
 * adds one radio button per entry and checks the first. Each Checked event stores that button's
 * entry as the current selection. The done button closes with DialogResult true, after which the
 * caller reads the choice through GetSelectetLuftSensTableObjekt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using static OneU3Prog.MainWindow;

namespace OneU3Prog
{

	/// <summary>
	/// Interaktionslogik für SensorTableWindow.xaml
	/// </summary>
	public partial class SensorTableWindow : MetroWindow, INotifyPropertyChanged 
	{

		public event PropertyChangedEventHandler PropertyChanged;
		private List<LuftSensTableObjekt> LuftSensTableObjekts { get; set; }

		private LuftSensTableObjekt SelectLuftSensTableObjekt { get; set; }


		protected void OnPropertyChanged(string name)
		{
			{
				PropertyChangedEventHandler handler = PropertyChanged;
				if (handler != null)
				{
					handler(this, new PropertyChangedEventArgs(name));
				}
			}
		}


		/// <summary>
		/// The list must hold at least one entry, because AddRadioButtons and MetroWindow_Loaded
		/// both call First(), which throws on an empty list.
		/// </summary>
		public SensorTableWindow(List<LuftSensTableObjekt> _luftSensTableObjekts)
		{
			InitializeComponent();
			LuftSensTableObjekts = _luftSensTableObjekts;
			AddRadioButtons();
			DataContext = this;
		}


		public LuftSensTableObjekt GetSelectetLuftSensTableObjekt()
		{
			return SelectLuftSensTableObjekt;
		}


		void AddRadioButtons()
		{
			foreach (LuftSensTableObjekt objekt in LuftSensTableObjekts)
			{
				RadioButton r = new RadioButton();
				// Only entries with the same ParamName share a group and uncheck each other, so
				// the selection is simply the entry checked last.
				r.GroupName = objekt.ParamName;
				r.Margin = new Thickness(5);

				// Hooked before the first button is checked, so the initial selection reaches
				// SelectLuftSensTableObjekt through radioButton_Checked.
				r.Checked += radioButton_Checked;
				// The entry itself is the content, which is how radioButton_Checked recovers it.
				r.Content = objekt;

				radioButtonPanel.Children.Add(r);
			}

			//Erstes Element sezten
			radioButtonPanel.Children.OfType<RadioButton>().First().IsChecked = true;
		}


		private void btFertig_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
			this.Close();
		}


		private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// Fills the resource format with the entry count and the first entry's SensorObject
			// text.
			statusTextBlock.Text = string.Format(Properties.Resources.SensorTable_Title, LuftSensTableObjekts.Count, LuftSensTableObjekts.First().SensorObject.ToString());
		}


		private void radioButton_Checked(object sender, RoutedEventArgs args)
		{
			RadioButton radioButton = sender as RadioButton;
			if (radioButton != null)
			{
				// A button whose content is not an entry leaves the previous selection unchanged.
				if (radioButton.Content is LuftSensTableObjekt tableObjekt)
				{
					SelectLuftSensTableObjekt = tableObjekt;
				}
			}
		}
	}
}
