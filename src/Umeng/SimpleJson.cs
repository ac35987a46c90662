using System;
using System.CodeDom.Compiler;


namespace Umeng {

    public enum JSONNodeType {
        Array = 1,
        Object = 2,
        String = 3,
        Number = 4,
        NullValue = 5,
        Boolean = 6,
        None = 7,
    }

}

namespace SimpleJson
{
    [GeneratedCode("simple-json", "1.0.0")]
    public interface IJsonSerializerStrategy
    {
        bool TrySerializeNonPrimitiveObject(object input, out object output);
        object DeserializeObject(object value, Type type);
    }
}
