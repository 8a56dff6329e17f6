using System.Collections;
using BrariVio;

namespace AutoPlanning
{
    public class AutoPlanner
    {
        public void Configure(PropagationMatrix matrix, AccessPoint model, DrawingLayer zoneLayer, DrawingLayer drawingLayer, APLayer apLayer, int est_radius, double overlap, double signal_level) { }
        public void ClearResults() { }
        public void RenderCoverageMap() { }
        public void ApplyPinnedAccessPoints() { }
        public void PlaceAtCandidates() { }
        public void PlanAllAccessPoints() { }
        public ArrayList GetChosenPoints() { return new ArrayList(); }
        public int GetCoveragePercent() { return 0; }
    }
}
