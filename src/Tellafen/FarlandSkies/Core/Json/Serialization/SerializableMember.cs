/*
 * Pairs a reflected member with the name it is serialized under.
 */
using System.Reflection;
using UnityEngine;


namespace Tellafen.FarlandSkies.Core.Json.Serialization
{
    internal struct SerializableMember
    {
        public MemberInfo Info;
        public string ResolvedName;
    }
}
