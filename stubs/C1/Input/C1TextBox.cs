// Stand-in for C1.Win.C1Input (C1TextBox with a typed Value, its format and validation settings).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
    [Flags]
    public enum FormatInfoInheritFlags { None = 0, CustomFormat = 1, NullText = 2, EmptyAsNull = 4, TrimStart = 8, TrimEnd = 16 }

    public enum FormatTypeEnum { DefaultFormat, CustomFormat }

    public class FormatInfo
    {
        public string CustomFormat { get; set; }
        public FormatInfoInheritFlags Inherit { get; set; }
    }

    public class ValueInterval
    {
        public long MinValue, MaxValue;
        public bool IncludeMin, IncludeMax;

        public ValueInterval(long minValue, long maxValue, bool includeMin, bool includeMax)
        {
            MinValue = minValue; MaxValue = maxValue; IncludeMin = includeMin; IncludeMax = includeMax;
        }

        public bool Contains(double v)
        {
            return (IncludeMin ? v >= MinValue : v > MinValue) && (IncludeMax ? v <= MaxValue : v < MaxValue);
        }
    }

    public class PostValidation
    {
        public readonly List<ValueInterval> Intervals = new List<ValueInterval>();
    }

    public class C1TextBox : TextBox, ISupportInitialize
    {
        private Type dataType = typeof(string);
        private object val = "";
        private string customFormat;
        private FormatTypeEnum formatType;
        private bool showing, dirty;

        public event EventHandler ValueChanged;
        /// <summary>
        /// DisplayFormat and EditFormat are only stored in this stub, and the text follows
        /// CustomFormat and FormatType whether or not the box is being edited. The real C1TextBox
        /// formats the value with DisplayFormat while the box is not being edited and with
        /// EditFormat while it is.
        /// </summary>
        public FormatInfo DisplayFormat { get; private set; }
        public FormatInfo EditFormat { get; private set; }
        public PostValidation PostValidation { get; private set; }

        public C1TextBox()
        {
            DisplayFormat = new FormatInfo();
            EditFormat = new FormatInfo();
            PostValidation = new PostValidation();
        }

        public Type DataType
        {
            get { return dataType; }
            set { dataType = value; Value = value.IsValueType ? Activator.CreateInstance(value) : null; }
        }

        public string CustomFormat
        {
            get { return customFormat; }
            set { customFormat = value; ShowValue(); }
        }

        public FormatTypeEnum FormatType
        {
            get { return formatType; }
            set { formatType = value; ShowValue(); }
        }

        // Typed text is taken in when the box is validated (or Value is read); input that does not
        // parse as DataType or lies outside PostValidation.Intervals is refused and the last value stays.
        public object Value
        {
            get { if (dirty) Commit(); return dataType == typeof(string) ? Text : val; }
            set
            {
                object v = value == null || value is DBNull ? null : Convert.ChangeType(value, dataType, CultureInfo.CurrentCulture);
                bool changed = !Equals(v, val);
                val = v;
                ShowValue();
                if (changed && ValueChanged != null) ValueChanged(this, EventArgs.Empty);
            }
        }

        private void ShowValue()
        {
            showing = true;
            IFormattable f = val as IFormattable;
            Text = f != null ? f.ToString(formatType == FormatTypeEnum.CustomFormat ? customFormat : null, CultureInfo.CurrentCulture)
                : Convert.ToString(val, CultureInfo.CurrentCulture);
            showing = false;
            dirty = false;
        }

        private bool Commit()
        {
            dirty = false;
            if (dataType == typeof(string)) { if (ValueChanged != null) ValueChanged(this, EventArgs.Empty); return true; }
            object v;
            try { v = Convert.ChangeType(Text.Trim(), dataType, CultureInfo.CurrentCulture); }
            catch (Exception) { ShowValue(); return false; }
            if (PostValidation.Intervals.Count > 0 && !PostValidation.Intervals.Exists(i => i.Contains(Convert.ToDouble(v))))
            {
                ShowValue();
                return false;
            }
            Value = v;
            return true;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!showing) dirty = true;
            base.OnTextChanged(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            if (dirty) Commit();
            base.OnValidating(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && dirty) Commit();
            base.OnKeyDown(e);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
