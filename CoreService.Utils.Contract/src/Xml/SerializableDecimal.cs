/*
 * Lets XmlSerializer read and write Midetia's fixed-scale decimal types through IXmlSerializable.
 * The abstract base reads an element's text, trims it and hands it to Parse, and writes the string
 * from Format as the element's content. Each subclass binds Parse and Format to one DecimalN
 * type's invariant methods. Each subclass also supplies four implicit conversions so a DecimalN or
 * DecimalN? property can be exchanged with the surrogate.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Midetia.Types;

namespace CoreService.Utils.Contract.Xml
{
    /// <summary>
    /// XmlSerializer surrogates for Midetia's DecimalN types, used as
    /// [XmlElement(Type = typeof(SerializableDecimalN))] on DecimalN and DecimalN? properties: the
    /// element text is the invariant full-precision number ("12.50"). The conversions both ways
    /// (null with null) are what the generated serializer casts with.
    /// </summary>
    public abstract class SerializableDecimal : IXmlSerializable
    {
        /// <summary>
        /// No schema is offered, the usual answer for IXmlSerializable.
        /// </summary>
        public XmlSchema GetSchema() => null;

        /// <summary>
        /// ReadElementContentAsString consumes the whole element, end tag included, as ReadXml
        /// must. Surrounding whitespace is trimmed, so " 12.50 " parses as 12.50. An element with
        /// child elements makes it throw.
        /// </summary>
        public void ReadXml(XmlReader reader) => Parse(reader.ReadElementContentAsString().Trim());

        /// <summary>
        /// Writes only text; the surrounding element is written by the serializer.
        /// </summary>
        public void WriteXml(XmlWriter writer) => writer.WriteString(Format());

        protected abstract void Parse(string text);

        protected abstract string Format();
    }

    public class SerializableDecimal2 : SerializableDecimal
    {
        public Decimal2 Value { get; set; }

        protected override void Parse(string text) => Value = Decimal2.ParseInvariant(text);
        protected override string Format() => Value.ToFullPrecisionInvariantString();

        public static implicit operator SerializableDecimal2(Decimal2 value) => new SerializableDecimal2 { Value = value };
        /// <summary>
        /// A null nullable maps to a null surrogate rather than to one holding a default value.
        /// </summary>
        public static implicit operator SerializableDecimal2(Decimal2? value) => value == null ? null : new SerializableDecimal2 { Value = value.Value };
        /// <summary>
        /// Needs a non-null surrogate; the Decimal2? conversion below is the one that carries null
        /// through.
        /// </summary>
        public static implicit operator Decimal2(SerializableDecimal2 value) => value.Value;
        public static implicit operator Decimal2?(SerializableDecimal2 value) => value?.Value;
    }

    /// <summary>
    /// Same pattern as SerializableDecimal2, bound to Decimal3.
    /// </summary>
    public class SerializableDecimal3 : SerializableDecimal
    {
        public Decimal3 Value { get; set; }

        protected override void Parse(string text) => Value = Decimal3.ParseInvariant(text);
        protected override string Format() => Value.ToFullPrecisionInvariantString();

        public static implicit operator SerializableDecimal3(Decimal3 value) => new SerializableDecimal3 { Value = value };
        public static implicit operator SerializableDecimal3(Decimal3? value) => value == null ? null : new SerializableDecimal3 { Value = value.Value };
        public static implicit operator Decimal3(SerializableDecimal3 value) => value.Value;
        public static implicit operator Decimal3?(SerializableDecimal3 value) => value?.Value;
    }

    /// <summary>
    /// Same pattern as SerializableDecimal2, bound to Decimal4.
    /// </summary>
    public class SerializableDecimal4 : SerializableDecimal
    {
        public Decimal4 Value { get; set; }

        protected override void Parse(string text) => Value = Decimal4.ParseInvariant(text);
        protected override string Format() => Value.ToFullPrecisionInvariantString();

        public static implicit operator SerializableDecimal4(Decimal4 value) => new SerializableDecimal4 { Value = value };
        public static implicit operator SerializableDecimal4(Decimal4? value) => value == null ? null : new SerializableDecimal4 { Value = value.Value };
        public static implicit operator Decimal4(SerializableDecimal4 value) => value.Value;
        public static implicit operator Decimal4?(SerializableDecimal4 value) => value?.Value;
    }
}
