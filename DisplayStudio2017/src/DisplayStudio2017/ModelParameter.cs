using System.Collections.Generic;

namespace DisplayStudio2017
{
    /// <summary>
    /// One row of the parameter tree. A group row and the option-list row under a parameter carry
    /// only their text, in Index (the tree column), and have no Name. Editable, Changeable and
    /// Constant are shown as "+" or "-"; "-" in Editable marks a read-only parameter.
    /// </summary>
    public class ModelParameter
    {
        public string Index { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string Type { get; set; }
        public string Editable { get; set; }
        public string Changeable { get; set; }
        public string Constant { get; set; }

        public List<ModelParameter> Children { get; private set; }
        public ModelParameter Parent { get; private set; }

        public ModelParameter(string groupOrOptions)
        {
            Index = groupOrOptions;
            Children = new List<ModelParameter>();
        }

        public ModelParameter(string index, string name, string value, string type, bool editable, bool changeable, bool constant)
        {
            Index = index;
            Name = name;
            Value = value;
            Type = type;
            Editable = editable ? "+" : "-";
            Changeable = changeable ? "+" : "-";
            Constant = constant ? "+" : "-";
            Children = new List<ModelParameter>();
        }

        public void AddChild(ModelParameter child)
        {
            child.Parent = this;
            Children.Add(child);
        }

        /// <summary>
        /// Searches the children depth first; only rows with a Name are parameters.
        /// </summary>
        public ModelParameter FindByIndex(string index)
        {
            foreach (ModelParameter child in Children)
            {
                if (child.Name != null && child.Index == index)
                    return child;
                ModelParameter found = child.FindByIndex(index);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
