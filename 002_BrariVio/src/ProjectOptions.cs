/*
 * Holds serializable project settings, with drawing units defaulting to English units.
 */
using System;
namespace BrariVio
{
	[Serializable]
	public class ProjectOptions
	{
		public DrawingUnitMode DrawingUnits = DrawingUnitMode.ENGLISH_UNITS;
	}
}
