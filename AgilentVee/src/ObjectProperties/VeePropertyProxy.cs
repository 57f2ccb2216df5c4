/*
 * Bridges a PropertyGrid to an engine object. GetProperties asks the engine for the object's
 * current property list and wraps each entry in a descriptor. Each descriptor reads and writes its
 * value through the engine by name, converting between the engine's text and the .NET type with
 * that type's converter. Nothing is cached, so every read fetches the full list again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.ObjectProperties {
/// <summary>
/// Shows the properties of the engine object it carries, as the engine lists them, and writes an
/// edited value back through the engine.
/// </summary>
internal class VeePropertyProxy : CustomTypeDescriptor {

    /// <summary>One property of the engine object, typed as the engine names its type.</summary>
    private class EnginePropertyDescriptor : PropertyDescriptor {
        private readonly IntPtr m_carrier;
        private readonly Type m_type;

        internal EnginePropertyDescriptor(IntPtr carrier, VeerunNativeMethods.ObjectProperty property)
            : base(property.Name, new Attribute[] { new DescriptionAttribute(property.Type) }) {
            m_carrier = carrier;
            // The engine's type name is tried as a System type, so Int32 becomes System.Int32. Any
            // other name falls back to string, whose converter passes the text through unchanged.
            m_type = Type.GetType("System." + property.Type) ?? typeof(string);
        }

        public override Type ComponentType {
            get { return typeof(VeePropertyProxy); }
        }

        public override bool IsReadOnly {
            get { return false; }
        }

        public override Type PropertyType {
            get { return m_type; }
        }

        public override object GetValue(object component) {
            // Looks the value up by name in a freshly fetched list, so the read reflects the
            // engine's latest state.
            string value = VeerunNativeMethods.veerunGetObjectProperties(m_carrier).Find(p => p.Name == Name).Value;
            return Converter.ConvertFromInvariantString(value);
        }

        public override void SetValue(object component, object value) {
            // The value goes back as invariant text, so 3.5 is sent as "3.5" whatever the locale.
            // OnValueChanged then notifies the grid.
            VeerunNativeMethods.veerunSetObjectProperty(m_carrier, Name, Converter.ConvertToInvariantString(value));
            OnValueChanged(component, EventArgs.Empty);
        }

        public override bool CanResetValue(object component) {
            return false;
        }

        public override void ResetValue(object component) {
        }

        public override bool ShouldSerializeValue(object component) {
            return false;
        }
    }

    internal readonly IntPtr Carrier;

    internal VeePropertyProxy(IntPtr carrier) {
        Carrier = carrier;
    }

    public override PropertyDescriptorCollection GetProperties() {
        List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>();
        foreach (VeerunNativeMethods.ObjectProperty property in VeerunNativeMethods.veerunGetObjectProperties(Carrier)) {
            descriptors.Add(new EnginePropertyDescriptor(Carrier, property));
        }
        return new PropertyDescriptorCollection(descriptors.ToArray());
    }

    public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) {
        return GetProperties();
    }

    /// <summary>
    /// Descriptors ignore the component they are handed and use the carrier they captured, so the
    /// proxy itself stands as owner.
    /// </summary>
    public override object GetPropertyOwner(PropertyDescriptor pd) {
        return this;
    }
}
}
