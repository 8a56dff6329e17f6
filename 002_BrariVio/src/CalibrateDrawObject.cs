/*
 * A serializable drawing object that takes all of its point and drawing behaviour from
 * SurveyInspectDrawObj unchanged.
 */
using System;

namespace BrariVio
{
  [Serializable]
  public class CalibrateDrawObject : SurveyInspectDrawObj
  {
    public CalibrateDrawObject()
    {
    }
  }
}
