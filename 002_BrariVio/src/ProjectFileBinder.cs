using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

namespace BrariVio
{
    /// <summary>
    /// Lets BinaryFormatter read only the types that project and drawing files are made of: the
    /// program's own, and the lists, points, images and plain values they hold. Any other type in
    /// a file stops the load.
    /// </summary>
    internal sealed class ProjectFileBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type != null && IsProjectType(type))
            {
                return type;
            }

            throw new SerializationException("Unexpected type in project file: " + typeName);
        }

        private static bool IsProjectType(Type type)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsProjectType(type.GetGenericArguments()[0]);
            }
            return type.Assembly == typeof(ProjectFileBinder).Assembly || type.IsPrimitive || type.IsEnum
                || type == typeof(string) || type == typeof(ArrayList) || type == typeof(Point) || type == typeof(Bitmap);
        }
    }
}
