/*
 * Builds and caches compiled setters that assign a value to the property picked out by a lambda
 * such as x => x.TypeName. ExpressionSetter turns that lambda into an Action<TSource, TProperty>
 * that assigns a new parameter to the lambda's member access. It compiles that action on first use
 * and keeps it in a static cache shared by all setters with the same TSource and TProperty. The
 * value comes either from a string run through the optional convert function or from the stored
 * default. ExpressionExtensions supplies the helpers: chaining two lambdas, and stripping a
 * conversion node to reach the member access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace GarmeFen.Presentation.PivotTables.Styling
{
    public static class ExpressionExtensions
    {
        /// <summary>
        /// Combines 2 Lambda expressions into 1.
        /// IE, the output of expression2 becomes the input of expression1
        /// </summary>
        public static Expression<Func<TSource, TResult>> Combine<TSource, TIntermediate, TResult>(
            this Expression<Func<TSource, TIntermediate>> expression1,
            Expression<Func<TIntermediate, TResult>> expression2)
        {
            if (expression1 == null)
            {
                throw new ArgumentNullException(nameof(expression1));
            }

            if (expression2 == null)
            {
                throw new ArgumentNullException(nameof(expression2));
            }

            // SwapVisitor puts expression1's body wherever expression2's parameter appears, so x
            // => x.Style combined with s => s.Color gives x => x.Style.Color, still taking
            // expression1's parameter.
            return Expression.Lambda<Func<TSource, TResult>>(new SwapVisitor(expression2.Parameters[0], expression1.Body).Visit(expression2.Body), expression1.Parameters);
        }

        /// <summary>
        /// Expression&lt;Func&lt;TSource, object&gt;&gt; provokes an extra Convert expression needs to be skipped.
        /// IE, because of the Func's return type would be inferred to an object, a convert expression gets inserted to:
        /// p=> (object)p.PropertyName
        /// </summary>
        public static MemberExpression SkipConvertExpression(this LambdaExpression expression)
        {
            switch (expression.Body.NodeType)
            {
                case ExpressionType.Convert:
                case ExpressionType.ConvertChecked:
                    // Skip the convert node 
                    return ((UnaryExpression)expression.Body).Operand as MemberExpression;
                default:
                    // Returns null when the body, after any conversion, is not a member access.
                    return expression.Body as MemberExpression;
            }
        }

        private class SwapVisitor : ExpressionVisitor
        {
            private Expression _from, _to;
            public SwapVisitor(Expression from, Expression to)
            {
                _from = from;
                _to = to;
            }

            public override Expression Visit(Expression node)
            {
                // The match is by reference, so only that exact parameter node is replaced and any
                // other node with the same name or type is left alone.
                return (object)node == _from ? _to : base.Visit(node);
            }
        }
    }

    public class ExpressionSetter<TSource, TProperty> : IExpressionSetter<TSource>
    {
        /// <summary>
        /// Keyed by the expression instance. Expression does not override Equals, so two separately
        /// built but identical lambdas each get their own compiled entry.
        /// </summary>
        private static Dictionary<Expression, object> compiledExpressionCache = new Dictionary<Expression, object>();
        private static object syncLock = new object();
        #region Properties

        private Expression<Func<TSource, TProperty>> expression;
        private Func<string, TProperty> convert;
        private TProperty defaultValue;
        private readonly QualifiedNameKey _key;

        #endregion //Properties

        /// <summary>
        /// Initializes a new instance of ExpressionSetter.
        /// </summary>
        /// <param name="expression">Targeted property, for example: (x => x.TypeName).</param>
        /// <param name="convert">Optional conversion, for example: (x => int.Parse(x)).</param>
        public ExpressionSetter(Expression<Func<TSource, TProperty>> expression, Func<string, TProperty> convert, TProperty defaultValue = default(TProperty))
        {
            this.expression = expression;
            this.convert = convert;
            this.defaultValue = defaultValue;
            _key = QualifiedNameKey.ParseExpression(this.expression);
        }

        public QualifiedNameKey Key { get { return _key; } }

        public void SetValue(TSource style)
        {
            SetPropertyValue(style, this.defaultValue);
        }

        /// <summary>
        /// With no convert function, the string is ignored and the default value is assigned
        /// instead.
        /// </summary>
        public void SetValue(TSource style, string value)
        {
            if (this.convert == null)
            {
                SetValue(style);
                return;
            }
            SetPropertyValue(style, this.convert(value));
        }

        private void SetPropertyValue(TSource entity, TProperty value)
        {
            // A property that cannot be written gets no cache entry, so every call rebuilds the
            // check and then throws here.
            var action = GetAction();
            if (action == null)
            {
                throw new InvalidOperationException($"The expression '{this.expression}' is not writable.");
            }
            action(entity, value);
        }

        private Action<TSource, TProperty> GetAction()
        {
            lock (ExpressionSetter<TSource, TProperty>.syncLock)
            {
                if (ExpressionSetter<TSource, TProperty>.compiledExpressionCache.ContainsKey(this.expression))
                    return (Action<TSource, TProperty>)ExpressionSetter<TSource, TProperty>.compiledExpressionCache[this.expression];
            }

            // The key is checked again under this lock because another thread may have compiled
            // and stored the action after the first lock was released.
            lock (ExpressionSetter<TSource, TProperty>.syncLock)
            {
                if (ExpressionSetter<TSource, TProperty>.compiledExpressionCache.ContainsKey(this.expression))
                    return (Action<TSource, TProperty>)ExpressionSetter<TSource, TProperty>.compiledExpressionCache[this.expression];

                var propInfo = ((MemberExpression)this.expression.Body).Member as PropertyInfo;

                // Read-only properties and non-property members such as fields fall through to
                // null.
                if (propInfo != null && propInfo.CanWrite)
                {
                    var acc = expression.SkipConvertExpression();
                    var targetExp = Expression.Parameter(typeof(TProperty));
                    // The assignment reuses the original lambda's parameter, so the compiled
                    // action's first argument is the object whose property is set.
                    var action = Expression.Lambda<Action<TSource, TProperty>>(Expression.Assign(acc, targetExp), this.expression.Parameters[0], targetExp).Compile();
                    ExpressionSetter<TSource, TProperty>.compiledExpressionCache[this.expression] = action;
                    return action;
                }
                return null;
            }
        }
    }
}
