// Stand-in for GameDevWare.Serialization's MsgPack: hands on to the MessagePack package, contractless (public
// fields and properties, member names as map keys, enums by name, so the server reads a request's `type` as its
// name); reading skips keys the class lacks.
using System;
using System.IO;
using MessagePack;
using MessagePack.Resolvers;

namespace GameDevWare.Serialization
{
    [Flags]
    public enum SerializationOptions { None = 0, SuppressTypeInformation = 1 }

    public static class MsgPack
    {
        static readonly MessagePackSerializerOptions Options = MessagePackSerializerOptions.Standard.WithResolver(
            CompositeResolver.Create(DynamicEnumAsStringResolver.Instance, ContractlessStandardResolver.Instance));

        public static void Serialize(object value, Stream output, SerializationOptions options = SerializationOptions.None) =>
            MessagePackSerializer.Serialize(value?.GetType() ?? typeof(object), output, value, Options);

        public static T Deserialize<T>(Stream input, SerializationOptions options = SerializationOptions.None) =>
            MessagePackSerializer.Deserialize<T>(input, Options);
    }
}
