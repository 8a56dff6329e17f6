/*
 * Holds the values of one grid square (an attenuation unit, a normal angle and its inverse, a
 * material and a coverage type), each kept in a private field behind a plain get/set property.
 */
namespace BrariVio
{
    //単一のマス
    public class Cell
    {
        float attenuation_unit_;
        float normal_angle_;
        float inverse_normal_angle_;
        /// <summary>
        /// sbyte covers -128 to 127, so the -1 the constructor gives material fits.
        /// </summary>
        sbyte material_;
        CoverageZone.CoverageType coverage_type_;
        public float attenuation_unit
        {
            get { return attenuation_unit_; }
            set { attenuation_unit_ = value; }
        }
        public float normal_angle
        {
            get { return normal_angle_; }
            set { normal_angle_ = value; }
        }
        public float inverse_normal_angle
        {
            get { return inverse_normal_angle_; }
            set { inverse_normal_angle_ = value; }
        }
        public sbyte material
        {
            get { return material_; }
            set { material_ = value; }
        }
        public CoverageZone.CoverageType coverage_type
        {
            get { return coverage_type_; }
            set { coverage_type_ = value; }
        }
        /// <summary>
        /// A new cell starts with zero attenuation and angles, material -1 and coverage type
        /// Exclusion.
        /// </summary>
        public Cell()
        {
            attenuation_unit = 0.0f;
            normal_angle = 0.0f;
            inverse_normal_angle = 0.0f;
            material = -1;
            coverage_type = CoverageZone.CoverageType.Exclusion;
        }
    }
}
