// Stand-in for what Unity deserializes from the scene: a new component's empty public component/GameObject fields get
// objects, and its empty strings, arrays and lists are empty rather than null, as Unity's serializer leaves them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    // The scene is not written. When a component is added, each of its public instance fields (inherited ones too)
    // of a Component or GameObject type that is still null gets a child GameObject named after the field, holding a
    // new component of the field's type (a Transform field gets the child's transform, a GameObject field the child
    // itself); the field is set to it. The new components get their own fields filled the same way. A field whose type
    // is the type of an owner up the chain (or a base of it) stays null, as do fields of abstract types and everything
    // deeper than MaxDepth. Null strings, arrays and lists become empty ones.
    internal static class SceneFields
    {
        private const int MaxDepth = 6;

        // Abstract engine types whose scene objects are of one concrete type: the grids of the element lists are
        // vertical layout groups (SwitchHenchmanMenuPanelView looks its grid up as a VerticalLayoutGroup).
        private static readonly Dictionary<Type, Type> ConcreteTypes = new Dictionary<Type, Type>
        {
            { typeof(LayoutGroup), typeof(VerticalLayoutGroup) },
        };

        internal static void Fill(Component component, List<Type> ownerChain, int depth)
        {
            List<Type> chain = ownerChain == null ? new List<Type>() : new List<Type>(ownerChain);
            chain.Add(component.GetType());
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.IsInitOnly || field.GetValue(component) != null)
                {
                    continue;
                }
                Type fieldType = field.FieldType;
                if (fieldType == typeof(string))
                {
                    field.SetValue(component, string.Empty);
                    continue;
                }
                if (fieldType.IsArray)
                {
                    field.SetValue(component, Array.CreateInstance(fieldType.GetElementType(), 0));
                    continue;
                }
                if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(component, Activator.CreateInstance(fieldType));
                    continue;
                }
                if (fieldType == typeof(GameObject))
                {
                    field.SetValue(component, NewChild(component, field.Name));
                    continue;
                }
                if (!typeof(Component).IsAssignableFrom(fieldType) || depth >= MaxDepth)
                {
                    continue;
                }
                Type concrete;
                if (!ConcreteTypes.TryGetValue(fieldType, out concrete))
                {
                    concrete = fieldType;
                }
                if (concrete.IsAbstract || concrete == typeof(Component) || concrete == typeof(Behaviour) || concrete == typeof(MonoBehaviour) || IsOwner(fieldType, chain))
                {
                    continue;
                }
                GameObject child = NewChild(component, field.Name);
                if (concrete.IsAssignableFrom(typeof(RectTransform)))
                {
                    field.SetValue(component, child.transform);
                    continue;
                }
                field.SetValue(component, child.AddComponentInternal(concrete, chain, depth + 1, true, true));
            }
        }

        private static bool IsOwner(Type fieldType, List<Type> chain)
        {
            foreach (Type owner in chain)
            {
                if (fieldType.IsAssignableFrom(owner))
                {
                    return true;
                }
            }
            return false;
        }

        private static GameObject NewChild(Component owner, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.ParentTransform = owner.transform;
            owner.transform.Children.Add(child.transform);
            return child;
        }
    }
}
