/*
 * Dialog that takes a positive number and a unit from a drop-down and converts the number to
 * meters, using each unit's meters-per-unit factor. The result is written back into scaleBox
 * before the dialog closes with OK. UnitMode must be set before the form loads, because the Load
 * handler fills the drop-down from the English or metric table. doneButton reads the same table,
 * so drop-down indices match table order.
 */
using System;
using System.Windows.Forms;

namespace BrariVio
{
	public partial class SetScalePopup : Form
	{
		public DrawingUnitMode UnitMode;

		struct UnitScale
		{
			public string unitName;
			public double factor;

			public UnitScale( string s, double value )
			{
				this.unitName = s;
				this.factor = value;
			}
		}
		//english
		UnitScale[] EnglishScaleItems = new UnitScale[4] { new UnitScale( Strings.inch, 0.0254 ),
													new UnitScale( Strings.feet, 0.30479999953 ),
													new UnitScale( Strings.yard, 0.91439999861 ),
													new UnitScale( Strings.mile, 1609.34400000644 ) };

		//metric
		UnitScale[] MetricScaleItems = new UnitScale[3] { new UnitScale( Strings.centimeter, 0.01 ),
													new UnitScale( Strings.meter, 1.0 ),
													new UnitScale( Strings.kilometer, 1000.0 ) };

		public SetScalePopup()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Done button lets you set the pixel/storage unit scale.
		/// </summary>
		private void doneButton_Click( object sender, EventArgs e )
		{
			double num = (double)this.scaleBox.Value;
			// Zero or negative input is rejected, and DialogResult stays unset so the dialog
			// remains open.
			if (num <= 0.0)
			{
				MessageBox.Show( Strings.nonzeroScale, ConversionsAndLimits.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand );
				return;
			}

			double factor;
			if ((UnitMode == DrawingUnitMode.ENGLISH_UNITS))
			{
				factor = EnglishScaleItems[this.comboBox1.SelectedIndex].factor;
			}
			else
			{
				factor = MetricScaleItems[this.comboBox1.SelectedIndex].factor;
			}
			// Replaces the typed value with meters, e.g. 2 feet becomes 2 × 0.3048 ≈ 0.61.
			scaleBox.Value = num * factor;
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Cancel button dismisses the dialog.
		/// </summary>
		private void cancelButton_Click( object sender, EventArgs e )
		{
			this.DialogResult = DialogResult.Cancel;
		}

		private void SetScalePopup_Load( object sender, EventArgs e )
		{
			if (this.UnitMode == DrawingUnitMode.ENGLISH_UNITS)
			{
				//english
				foreach (UnitScale s in EnglishScaleItems)
				{
					comboBox1.Items.Add( s.unitName );
				}
			}
			else
			{
				//metric
				foreach (UnitScale s in MetricScaleItems)
				{
					comboBox1.Items.Add( s.unitName );
				}
			}
			// Index 1 is feet in the English table and meter in the metric one.
			this.comboBox1.SelectedIndex = 1; //default to feet or meters
		}
	}
}
