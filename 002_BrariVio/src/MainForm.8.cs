using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Ribbon;

namespace BrariVio
{
    public partial class MainForm : C1RibbonForm
    {
        bool InitializeRadioMap() { return false; }
        void DrawingConstruction(object sender, MouseEventArgs e) { }
        void DrawMouseDownHandler(object sender, MouseEventArgs e) { }
        void DrawMouseUpHandler(object sender, MouseEventArgs e) { }
        void UpdateCursorDrawing(Point p) { }
        public void AnalyseSurveyPath(int index) { }
        public void AnalyseAllSurveyPath() { }
        public void locateToolStripMenuItem_Click(System.Collections.Generic.List<string> macs) { }
        void LoadSurveyDatabase() { }
        void SetPropagationConfiguration() { }
        void createSignalVisualizer() { }
        void UpdateSurveyLayer() { }
        void InitializeSurveyVisualizer(bool reset) { }
        void setupCalImageAsRadioMap() { }
        void refresh_survey_layer(object sender, EventArgs e) { }
        void cft_table_update(object sender, EventArgs e) { }
        void cft_grid_roaming_clear() { }
        void OnTableSelectionChanged(object sender, EventArgs e) { }
        void OnClientsButtonClick(object sender, EventArgs e) { }
        void OnRadiusFilterChanged(object sender, EventArgs e) { }
        void OnStaticClientsChanged(object sender, EventArgs e) { }
        void OnFilteredClientsChanged(object sender, EventArgs e) { }
    }
}
