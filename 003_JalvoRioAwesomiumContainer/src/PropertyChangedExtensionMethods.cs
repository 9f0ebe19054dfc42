/*
 * Setter helper for INotifyPropertyChanged: given a lambda such as () => Name, it stores the new
 * value, then raises the handler with the property's name and the object the lambda reads it from.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace JalvoRio.AwesomiumContainer
{
    public static class PropertyChangedExtensionMethods
    {
        public static bool ChangeAndNotify<T>(this PropertyChangedEventHandler handler, ref T field, T value, Expression<Func<T>> memberExpression)
        {
            if (memberExpression == null)
                throw new ArgumentNullException("memberExpression");

            var body = memberExpression.Body as MemberExpression;
            if (body == null)
                throw new ArgumentException("Lambda must return a property.");

            // Equal values leave the field untouched, return false and raise nothing.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false; 

            field = value;
            var constantExpression = body.Expression as ConstantExpression;
            // The owner is found only when the lambda reads a property straight off a constant
            // such as the captured this; otherwise the field is set and true returned without
            // notifying.
            if (constantExpression == null) return true;
            LambdaExpression lambda = Expression.Lambda(constantExpression, new ParameterExpression[] { });
            Delegate sender = lambda.Compile();
            object sourceObject = sender.DynamicInvoke();
            if (handler != null)
                handler(sourceObject, new PropertyChangedEventArgs(body.Member.Name));
            return true;
        }
    }
}
