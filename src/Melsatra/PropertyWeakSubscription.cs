/*
 * Runs a handler when one property of an INotifyPropertyChanged source changes, the property being
 * named by a lambda that GetPropertyName reduces to a member name. Both Subscribe overloads build
 * a Subscription and give it an invoke action that casts the stored delegate back to its own type
 * and calls it. The Subscription hooks PropertyChanged at once and stays hooked until Dispose, or
 * until an event arrives after a weakly held target was collected.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace Melsatra
{
    // Calls a handler when a property of an INotifyPropertyChanged source changes. The handler's target is held
    // weakly, so a long-lived business object does not keep a view alive; the subscription ends with the target.
    public static class PropertyWeakSubscription
    {
        public static IDisposable Subscribe<TSource, TProperty>(TSource source, Expression<Func<TProperty>> property, Action handler)
            where TSource : INotifyPropertyChanged
        {
            return new Subscription(source, GetPropertyName(property), handler, x => ((Action)x)());
        }

        public static IDisposable Subscribe<TSource, TProperty>(TSource source, Expression<Func<TProperty>> property, Action<object> handler, object state)
            where TSource : INotifyPropertyChanged
        {
            // The state is captured by this lambda, so each event passes the same object to the
            // handler.
            return new Subscription(source, GetPropertyName(property), handler, x => ((Action<object>)x)(state));
        }

        /// <summary>
        /// Takes the member name from the lambda body after unwrapping one conversion node, such as
        /// a cast the compiler adds; a body that is still not a member access, such as a method
        /// call, fails the cast with InvalidCastException.
        /// </summary>
        private static string GetPropertyName<TProperty>(Expression<Func<TProperty>> property)
        {
            var body = property.Body;
            if (body is UnaryExpression)
            {
                body = ((UnaryExpression)body).Operand;
            }
            return ((MemberExpression)body).Member.Name;
        }

        private class Subscription : IDisposable
        {
            private INotifyPropertyChanged _source;
            private readonly string _propertyName;
            private readonly WeakReference _target;
            private readonly MethodInfo _method;
            private readonly Type _handlerType;
            private readonly Delegate _closure;
            private readonly Action<Delegate> _invoke;

            public Subscription(INotifyPropertyChanged source, string propertyName, Delegate handler, Action<Delegate> invoke)
            {
                _source = source;
                _propertyName = propertyName;
                _invoke = invoke;
                // Static handlers, compiler-generated methods and closure targets are kept as the
                // delegate itself, which keeps their target alive. A closure object is referenced
                // only by this delegate, so a weak reference to it could be collected at once.
                if (handler.Target == null || handler.Method.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)
                    || handler.Target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
                {
                    _closure = handler;
                }
                else
                {
                    _target = new WeakReference(handler.Target);
                    _method = handler.Method;
                    _handlerType = handler.GetType();
                }
                _source.PropertyChanged += OnPropertyChanged;
            }

            private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // A null or empty name means every property changed, so it also runs the handler.
                if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName != _propertyName)
                {
                    return;
                }
                if (_closure != null)
                {
                    _invoke(_closure);
                    return;
                }
                // A collected target is only noticed here: the subscription unhooks itself on the
                // next event and stays attached to the source until then.
                var target = _target.Target;
                if (target == null)
                {
                    Dispose();
                    return;
                }
                _invoke(Delegate.CreateDelegate(_handlerType, target, _method));
            }

            public void Dispose()
            {
                if (_source != null)
                {
                    _source.PropertyChanged -= OnPropertyChanged;
                    _source = null;
                }
            }
        }
    }
}
