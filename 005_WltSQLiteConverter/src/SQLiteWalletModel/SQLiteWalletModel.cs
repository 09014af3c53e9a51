/*
 * Maps a SQLite wallet database onto Entity Framework ObjectContext types: SQLiteWalletEntities
 * holds the connection and exposes one query root and one add method per entity set, while
 * attached_file, category and embedded_file are change-tracked rows. Reads start from a cached
 * ObjectQuery property such as category, and inserts go through the matching AddTo method, so an
 * object is tracked under the same set name its property queries. Every scalar setter runs the
 * same sequence of partial hook, change report, validated store, change report and partial hook,
 * which is how the context learns of edits before SaveChanges writes them. Every constructor
 * switches lazy loading off, so related rows load only when asked for explicitly.
 */
namespace SQLiteWalletModel
{
    using System;
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// Unit of work for the wallet database: each instance owns its own cached queries and its own
    /// tracked objects, so an entity added here is tracked only by this context until it is saved.
    /// </summary>
    public class SQLiteWalletEntities : ObjectContext
    {
        /// <summary>
        /// Resolves the connection string stored under the name SQLiteWalletEntities in the
        /// application configuration; the second argument is the default container name, which lets
        /// bare set names such as "[card]" and "attached_file" resolve.
        /// </summary>
        public SQLiteWalletEntities()
            : base("name=SQLiteWalletEntities", "SQLiteWalletEntities")
            {
                this.ContextOptions.LazyLoadingEnabled = false;
            }
        /// <summary>
        /// Accepts either a full entity connection string or another "name=..." entry; the
        /// container name stays fixed, so the metadata it points at must define a container called
        /// SQLiteWalletEntities.
        /// </summary>
        public SQLiteWalletEntities(string connectionString)
            : base(connectionString, "SQLiteWalletEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = false;
        }
        /// <summary>
        /// Wraps a connection the caller has already built; the container name and the lazy-loading
        /// setting are the same as in the other two constructors.
        /// </summary>
        public SQLiteWalletEntities(EntityConnection connection)
            : base(connection, "SQLiteWalletEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = false;
        }
        /// <summary>
        /// Backing field for the attached_file query, null until the property is first read on this
        /// context.
        /// </summary>
        private ObjectQuery<attached_file> _attached_file;
    
        public ObjectQuery<attached_file> attached_file
        {
            get
            {
                // The query is built on first read and then reused; an ObjectQuery is a query
                // definition, so the cached object still runs against the database each time it is
                // enumerated.
                if ((_attached_file == null))
                {
                    // "[attached_file]" is an Entity SQL reference to the entity set in the
                    // default container, and the empty parameter array means the query takes no
                    // parameters; card, category, embedded_file and wallet follow the same
                    // pattern.
                    _attached_file = CreateQuery<attached_file>("[attached_file]", new ObjectParameter[0]);
                }
                return _attached_file;
            }
        }
        private ObjectQuery<card> _card;
    
        public ObjectQuery<card> card
        {
            get
            {
                if ((_card == null))
                {
                    _card = CreateQuery<card>("[card]", new ObjectParameter[0]);
                }
                return _card;
            }
        }
        private ObjectQuery<category> _category;
    
        public ObjectQuery<category> category
        {
            get
            {
                if ((_category == null))
                {
                    _category = CreateQuery<category>("[category]", new ObjectParameter[0]);
                }
                return _category;
            }
        }
        private ObjectQuery<embedded_file> _embedded_file;
    
        public ObjectQuery<embedded_file> embedded_file
        {
            get
            {
                if ((_embedded_file == null))
                {
                    _embedded_file = CreateQuery<embedded_file>("[embedded_file]", new ObjectParameter[0]);
                }
                return _embedded_file;
            }
        }
        private ObjectQuery<wallet> _wallet;
    
        public ObjectQuery<wallet> wallet
        {
            get
            {
                if ((_wallet == null))
                {
                    _wallet = CreateQuery<wallet>("[wallet]", new ObjectParameter[0]);
                }
                return _wallet;
            }
        }
    
        /// <summary>
        /// Puts the object into the Added state under the attached_file set; nothing reaches the
        /// database until SaveChanges, and an object already tracked by a different context cannot
        /// be added here.
        /// </summary>
        public void AddToattached_file(attached_file attached_file)
        {
            // The set name must match the entity set exactly, which is why each AddTo method
            // passes a literal equal to its query property's name.
            base.AddObject("attached_file", attached_file);
        }
    
        public void AddTocard(card card)
        {
            base.AddObject("card", card);
        }
    
        public void AddTocategory(category category)
        {
            base.AddObject("category", category);
        }
    
        public void AddToembedded_file(embedded_file embedded_file)
        {
            base.AddObject("embedded_file", embedded_file);
        }
    
        /// <summary>
        /// Adds a wallet under the wallet set; as with the other AddTo methods, the insert is
        /// deferred until SaveChanges.
        /// </summary>
        public void AddTowallet(wallet wallet)
        {
            base.AddObject("wallet", wallet);
        }
    }
    [EdmEntityTypeAttribute(NamespaceName="SQLiteWalletModel", Name="attached_file")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class attached_file : EntityObject
    {
        /// <summary>
        /// Factory that fills only the non-nullable properties: Createattached_file(7, 0,
        /// "scan.png") yields card_id 7, slot 0, name "scan.png" and a null embedded_file_id, and a
        /// null name throws from the name setter.
        /// </summary>
        public static attached_file Createattached_file(global::System.Int64 card_id, global::System.Int64 slot, global::System.String name)
        {
            attached_file attached_file = new attached_file();
            attached_file.card_id = card_id;
            attached_file.slot = slot;
            attached_file.name = name;
            return attached_file;
        }
        /// <summary>
        /// card_id and slot are both key properties, so an attached_file is identified by the pair,
        /// and each (card_id, slot) pair must be unique in its table.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 card_id
        {
            get
            {
                return _card_id;
            }
            set
            {
                // ReportPropertyChanging has to run before the field changes so the state manager
                // can record the original value; for a tracked entity that is not in the Added
                // state, changing a key property makes this call throw, leaving _card_id as it
                // was.
                OncardidChanging(value);
                ReportPropertyChanging("card_id");
                _card_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("card_id");
                OncardidChanged();
            }
        }
        private global::System.Int64 _card_id;
        /// <summary>
        /// Under C# rules, a partial method with no body anywhere is dropped along with its calls,
        /// so these hooks cost nothing unless another part of the partial class implements them.
        /// </summary>
        partial void OncardidChanging(global::System.Int64 value);
        partial void OncardidChanged();
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 slot
        {
            get
            {
                return _slot;
            }
            set
            {
                // slot is the second half of the composite key, so the same key-change restriction
                // as card_id applies here.
                OnslotChanging(value);
                ReportPropertyChanging("slot");
                _slot = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("slot");
                OnslotChanged();
            }
        }
        private global::System.Int64 _slot;
        partial void OnslotChanging(global::System.Int64 value);
        partial void OnslotChanged();
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String name
        {
            get
            {
                return _name;
            }
            set
            {
                OnnameChanging(value);
                ReportPropertyChanging("name");
                // The false argument declares name non-nullable: a null value makes SetValidValue
                // throw, so ReportPropertyChanged and OnnameChanged are skipped even though
                // ReportPropertyChanging has already run.
                _name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("name");
                OnnameChanged();
            }
        }
        private global::System.String _name;
        partial void OnnameChanging(global::System.String value);
        partial void OnnameChanged();
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int64> embedded_file_id
        {
            get
            {
                return _embedded_file_id;
            }
            set
            {
                Onembedded_file_idChanging(value);
                ReportPropertyChanging("embedded_file_id");
                // The nullable overload accepts null and stores it, so embedded_file_id can be
                // cleared after the object is created.
                _embedded_file_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("embedded_file_id");
                Onembedded_file_idChanged();
            }
        }
        private Nullable<global::System.Int64> _embedded_file_id;
        partial void Onembedded_file_idChanging(Nullable<global::System.Int64> value);
        partial void Onembedded_file_idChanged();
    }
    [EdmEntityTypeAttribute(NamespaceName="SQLiteWalletModel", Name="category")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class category : EntityObject
    {
        /// <summary>
        /// Factory that requires the key and the three non-nullable longs: Createcategory(5, 1, 3,
        /// 2) gives category_id 5, parent_category_id 1, icon_number 3 and default_card_type 2,
        /// while name, default_card_template and custom_icon_name stay null.
        /// </summary>
        public static category Createcategory(global::System.Int64 category_id, global::System.Int64 parent_category_id, global::System.Int64 icon_number, global::System.Int64 default_card_type)
        {
            category category = new category();
            category.category_id = category_id;
            category.parent_category_id = parent_category_id;
            category.icon_number = icon_number;
            category.default_card_type = default_card_type;
            return category;
        }
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 category_id
        {
            get
            {
                return _category_id;
            }
            set
            {
                Oncategory_idChanging(value);
                ReportPropertyChanging("category_id");
                _category_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("category_id");
                Oncategory_idChanged();
            }
        }
        private global::System.Int64 _category_id;
        partial void Oncategory_idChanging(global::System.Int64 value);
        partial void Oncategory_idChanged();
        /// <summary>
        /// parent_category_id is a plain non-nullable long with no navigation property, so the
        /// parent link is only a number on the row, and every category, including a top-level one,
        /// has to carry some value here.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 parent_category_id
        {
            get
            {
                return _parent_category_id;
            }
            set
            {
                Onparent_category_idChanging(value);
                ReportPropertyChanging("parent_category_id");
                _parent_category_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("parent_category_id");
                Onparent_category_idChanged();
            }
        }
        private global::System.Int64 _parent_category_id;
        partial void Onparent_category_idChanging(global::System.Int64 value);
        partial void Onparent_category_idChanged();
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String name
        {
            get
            {
                return _name;
            }
            set
            {
                OnnameChanging(value);
                ReportPropertyChanging("name");
                // The true argument permits null, unlike attached_file.name, so a category with no
                // name is valid.
                _name = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("name");
                OnnameChanged();
            }
        }
        private global::System.String _name;
        partial void OnnameChanging(global::System.String value);
        partial void OnnameChanged();
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 icon_number
        {
            get
            {
                return _icon_number;
            }
            set
            {
                Onicon_numberChanging(value);
                ReportPropertyChanging("icon_number");
                _icon_number = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("icon_number");
                Onicon_numberChanged();
            }
        }
        private global::System.Int64 _icon_number;
        partial void Onicon_numberChanging(global::System.Int64 value);
        partial void Onicon_numberChanged();
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 default_card_type
        {
            get
            {
                return _default_card_type;
            }
            set
            {
                Ondefault_card_typeChanging(value);
                ReportPropertyChanging("default_card_type");
                _default_card_type = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("default_card_type");
                Ondefault_card_typeChanged();
            }
        }
        private global::System.Int64 _default_card_type;
        partial void Ondefault_card_typeChanging(global::System.Int64 value);
        partial void Ondefault_card_typeChanged();
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String default_card_template
        {
            get
            {
                return _default_card_template;
            }
            set
            {
                Ondefault_card_templateChanging(value);
                ReportPropertyChanging("default_card_template");
                // Nullable in the same way as name, so a category may have no default template.
                _default_card_template = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("default_card_template");
                Ondefault_card_templateChanged();
            }
        }
        private global::System.String _default_card_template;
        partial void Ondefault_card_templateChanging(global::System.String value);
        partial void Ondefault_card_templateChanged();
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String custom_icon_name
        {
            get
            {
                return _custom_icon_name;
            }
            set
            {
                Oncustom_icon_nameChanging(value);
                ReportPropertyChanging("custom_icon_name");
                // Also nullable; a null custom_icon_name is stored as-is.
                _custom_icon_name = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("custom_icon_name");
                Oncustom_icon_nameChanged();
            }
        }
        private global::System.String _custom_icon_name;
        partial void Oncustom_icon_nameChanging(global::System.String value);
        partial void Oncustom_icon_nameChanged();
    }
    [EdmEntityTypeAttribute(NamespaceName="SQLiteWalletModel", Name="embedded_file")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class embedded_file : EntityObject
    {
        /// <summary>
        /// Factory that takes all four non-nullable values; passing null for hash or data throws
        /// from the matching setter, because both are declared non-nullable.
        /// </summary>
        public static embedded_file Createembedded_file(global::System.Int64 embedded_file_id, global::System.Int64 size, global::System.Byte[] hash, global::System.Byte[] data)
        {
            embedded_file embedded_file = new embedded_file();
            embedded_file.embedded_file_id = embedded_file_id;
            embedded_file.size = size;
            embedded_file.hash = hash;
            embedded_file.data = data;
            return embedded_file;
        }
        /// <summary>
        /// Key of the embedded_file set. attached_file.embedded_file_id has the same name, but no
        /// association or navigation property links the two classes, so joins between them must be
        /// written against the ids.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 embedded_file_id
        {
            get
            {
                return _embedded_file_id;
            }
            set
            {
                Onembedded_file_idChanging(value);
                ReportPropertyChanging("embedded_file_id");
                _embedded_file_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("embedded_file_id");
                Onembedded_file_idChanged();
            }
        }
        private global::System.Int64 _embedded_file_id;
        partial void Onembedded_file_idChanging(global::System.Int64 value);
        partial void Onembedded_file_idChanged();
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 size
        {
            get
            {
                return _size;
            }
            set
            {
                OnsizeChanging(value);
                ReportPropertyChanging("size");
                // size is stored on its own; nothing in this class ties it to data.Length, so code
                // that replaces data has to keep size in step itself if it depends on that.
                _size = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("size");
                OnsizeChanged();
            }
        }
        private global::System.Int64 _size;
        partial void OnsizeChanging(global::System.Int64 value);
        partial void OnsizeChanged();
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte[] hash
        {
            get
            {
                // Reads go through StructuralObject.GetValidValue rather than returning the field
                // directly, as with the other binary property, data.
                return StructuralObject.GetValidValue(_hash);
            }
            set
            {
                OnhashChanging(value);
                ReportPropertyChanging("hash");
                // Binary properties use the same nullability flag as strings: false makes a null
                // array throw, so an empty hash has to be a zero-length array, not null.
                _hash = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("hash");
                OnhashChanged();
            }
        }
        private global::System.Byte[] _hash;
        partial void OnhashChanging(global::System.Byte[] value);
        partial void OnhashChanged();
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte[] data
        {
            get
            {
                return StructuralObject.GetValidValue(_data);
            }
            set
            {
                OndataChanging(value);
                ReportPropertyChanging("data");
                // Same non-null rule as hash; the change reports around this store are what mark
                // the data column as modified for SaveChanges.
                _data = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("data");
                OndataChanged();
            }
        }
        private global::System.Byte[] _data;
        partial void OndataChanging(global::System.Byte[] value);
        partial void OndataChanged();
    }
}
