using System;
using ic_General;
namespace BrariVio
{
	[Serializable]
	public class ProjectOptions
	{
		public DrawingUnitMode DrawingUnits = DrawingUnitMode.Feet;
	}
}
