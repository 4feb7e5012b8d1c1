namespace Core.Entities.Model
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Marks a property that the selection procedures take as a filter; a null filter means any value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class FiltroAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a property that the save procedures take, with the direction of its parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class GuardarAttribute : Attribute
    {
        public ParameterDirection Direccion { get; }

        public GuardarAttribute(ParameterDirection direccion = ParameterDirection.Input)
        {
            Direccion = direccion;
        }
    }

    /// <summary>
    /// Base of every entity: its fields by name, and the fields each kind of procedure takes.
    /// </summary>
    public abstract class BaseBE
    {
        /// <summary>
        /// Gets or sets the property of that name. A set turns DBNull into null and converts the value to the
        /// property's type, since an output parameter may come back as another number type.
        /// </summary>
        public object this[string campo]
        {
            get { return GetType().GetProperty(campo).GetValue(this); }
            set
            {
                PropertyInfo propiedad = GetType().GetProperty(campo);
                Type tipo = Nullable.GetUnderlyingType(propiedad.PropertyType) ?? propiedad.PropertyType;
                propiedad.SetValue(this, value == null || value is DBNull ? null : Convert.ChangeType(value, tipo));
            }
        }

        /// <summary>
        /// Names of the [Filtro] properties.
        /// </summary>
        public List<string> GetFiterFields()
        {
            return Propiedades<FiltroAttribute>().Select(p => p.Name).ToList();
        }

        /// <summary>
        /// Names of the [Guardar] properties, each with its (int)ParameterDirection.
        /// </summary>
        public Dictionary<string, int> GetSaveFields()
        {
            return Propiedades<GuardarAttribute>().ToDictionary(p => p.Name, p => (int)p.GetCustomAttribute<GuardarAttribute>().Direccion);
        }

        /// <summary>
        /// Names of the [Guardar] properties whose value comes back from the procedure.
        /// </summary>
        public List<string> GetInputOutputFields()
        {
            return GetSaveFields().Where(e => e.Value == (int)ParameterDirection.InputOutput).Select(e => e.Key).ToList();
        }

        private IEnumerable<PropertyInfo> Propiedades<TAtributo>() where TAtributo : Attribute
        {
            return GetType().GetProperties().Where(p => p.IsDefined(typeof(TAtributo)));
        }
    }
}
