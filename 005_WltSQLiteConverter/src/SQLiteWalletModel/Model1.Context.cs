/*
 * Defines the wallet entity that Entity Framework's object services map onto a wallet row of the
 * SQLite model. The row has one key column, a set of required 64-bit integer settings, a required
 * password hash, an optional password hint and seven optional card display settings. The static
 * factory builds an entity from the required values by assigning each one through its property,
 * and it leaves every nullable property null. Each property setter follows one fixed sequence: a
 * partial Changing hook, ReportPropertyChanging, the validated assignment to the backing field,
 * ReportPropertyChanged, then a partial Changed hook. That sequence is how an attached
 * ObjectContext learns of edits, while the hooks let another part of this partial class react to
 * each change.
 */
namespace SQLiteWalletModel
{
    using System;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    
[System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
[global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="SQLiteWalletModel", Name="wallet")]
[global::System.Serializable()]
public partial class wallet : global::System.Data.Objects.DataClasses.EntityObject
{
    #region 工厂方法
    
    /// <summary>
    /// 创建新的“wallet”对象。
    /// </summary>
    /// <param name="wallet_id">wallet_id 属性的初始值</param>
    /// <param name="database_version">database_version 属性的初始值</param>
    /// <param name="is_no_password">is_no_password 属性的初始值</param>
    /// <param name="turn_off_no_password_nag">turn_off_no_password_nag 属性的初始值</param>
    /// <param name="password_attempt_retry_count">password_attempt_retry_count 属性的初始值</param>
    /// <param name="password_attempt_lockout_duration">password_attempt_lockout_duration 属性的初始值</param>
    /// <param name="lockout_if_inactive">lockout_if_inactive 属性的初始值</param>
    /// <param name="commit_count">commit_count 属性的初始值</param>
    /// <param name="password_set_time">password_set_time 属性的初始值</param>
    /// <param name="password_hash">password_hash 属性的初始值</param>
    public static wallet Createwallet(global::System.Int64 wallet_id, global::System.Int64 database_version, global::System.Int64 is_no_password, global::System.Int64 turn_off_no_password_nag, global::System.Int64 password_attempt_retry_count, global::System.Int64 password_attempt_lockout_duration, global::System.Int64 lockout_if_inactive, global::System.Int64 commit_count, global::System.Int64 password_set_time, global::System.Byte[] password_hash)
    {
        // Builds the entity through its public setters rather than its backing fields, so each
        // assignment runs the same hooks and change reports that a later edit would run; a freshly
        // constructed object belongs to no context yet, so those reports have nothing tracking
        // them.
        global::SQLiteWalletModel.wallet wallet = new global::SQLiteWalletModel.wallet();
        // Only the non-nullable columns are parameters, so password_hint and all seven cards_
        // settings stay null; for example, Createwallet(1, 1, 0, 0, 3, 60, 0, 0, 0, hash) yields
        // wallet_id 1 and commit_count 0, with no hint and no card settings.
        wallet.wallet_id = wallet_id;
        wallet.database_version = database_version;
        wallet.is_no_password = is_no_password;
        wallet.turn_off_no_password_nag = turn_off_no_password_nag;
        wallet.password_attempt_retry_count = password_attempt_retry_count;
        wallet.password_attempt_lockout_duration = password_attempt_lockout_duration;
        wallet.lockout_if_inactive = lockout_if_inactive;
        wallet.commit_count = commit_count;
        wallet.password_set_time = password_set_time;
        // The array passed in goes through the password_hash setter, whose validation uses a
        // non-nullable flag that agrees with IsNullable=false on that property.
        wallet.password_hash = password_hash;
        // Nothing here attaches the new wallet to a context, so it is persisted only after the
        // caller adds it to one.
        return wallet;
    }
    #endregion
    #region 基元属性
    
    /// <summary>
    /// 没有元数据文档可用。
    /// 没有元数据文档可用。
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int64 wallet_id
    {
        get
        {
            return _wallet_id;
        }
        set
        {
            // The Changing hook runs first and receives the incoming value while the property
            // still returns the old one, so an implementation can compare the two or throw to stop
            // the change before the context hears of it.
            Onwallet_idChanging(value);
            // Must come before the assignment so an attached context can capture the current value
            // as the original; wallet_id is the entity key (EntityKeyProperty=true), so this value
            // is what identifies the row to the context.
            ReportPropertyChanging("wallet_id");
            // The Int64 overload of SetValidValue has no null case to check, because any long is a
            // valid value for this non-nullable column.
            _wallet_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
            // Reported only after the field is written, so anything reacting to the notification
            // reads the new value.
            ReportPropertyChanged("wallet_id");
            // The Changed hook runs last, after the context has been told, so it sees the entity
            // in its updated state.
            Onwallet_idChanged();
        }
    }
    /// <summary>
    /// Holds 0 on a newly constructed wallet until the factory or a caller assigns a key.
    /// </summary>
    private global::System.Int64 _wallet_id;
    /// <summary>
    /// Declared without a body here; while no other part of the partial class implements it, calls
    /// to it do nothing and their arguments are not evaluated.
    /// </summary>
    partial void Onwallet_idChanging(global::System.Int64 value);
    partial void Onwallet_idChanged();
    
    /// <summary>
    /// 没有元数据文档可用。
    /// 没有元数据文档可用。
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int64 database_version
    {
        get
        {
            return _database_version;
        }
        set
        {
            Ondatabase_versionChanging(value);
            ReportPropertyChanging("database_version");
            // Same ordering as the key setter, but this is an ordinary column, so changing it
            // marks the property modified without touching the entity's identity.
            _database_version = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
            ReportPropertyChanged("database_version");
            Ondatabase_versionChanged();
        }
    }
    private global::System.Int64 _database_version;
    partial void Ondatabase_versionChanging(global::System.Int64 value);
    partial void Ondatabase_versionChanged();
    
    /// <summary>
    /// 没有元数据文档可用。
    /// 没有元数据文档可用。
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.String password_hint
    {
        get
        {
            return _password_hint;
        }
        set
        {
            Onpassword_hintChanging(value);
            ReportPropertyChanging("password_hint");
            // The string overload is called with true as its nullable argument, matching
            // IsNullable=true on the attribute, so a wallet may carry no hint at all; this is the
            // only nullable reference-type property in the class.
            _password_hint = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
            ReportPropertyChanged("password_hint");
            Onpassword_hintChanged();
        }
    }
    /// <summary>
    /// Stays null after Createwallet, because the factory takes no hint parameter.
    /// </summary>
    private global::System.String _password_hint;
    partial void Onpassword_hintChanging(global::System.String value);
    partial void Onpassword_hintChanged();
    
    /// <summary>
    /// 没有元数据文档可用。
    /// 没有元数据文档可用。
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int64 is_no_password
    {
        get
        {
            return _is_no_password;
        }
        set
        {
            Onis_no_passwordChanging(value);
            ReportPropertyChanging("is_no_password");
            // Stored as a 64-bit integer rather than a bool, so any long is accepted; the code
            // applies no range to the values it holds.
            _is_no_password = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
            ReportPropertyChanged("is_no_password");
            Onis_no_passwordChanged();
        }
    }
    private global::System.Int64 _is_no_password;
    partial void Onis_no_passwordChanging(global::System.Int64 value);
    partial void Onis_no_passwordChanged();
    
    /// <summary>
    /// 没有元数据文档可用。
    /// 没有元数据文档可用。
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int64 turn_off_no_password_nag
    {
        get
        {
            return _turn_off_no_password_nag;
        }
        set
        {
            Onturn_off_no_password_nagChanging(value);
            ReportPropertyChanging("turn_off_no_password_nag");
            // Like the other required Int64 columns, it cannot be null through this property, and
            // a new wallet reads 0 until it is set.
            _turn_off_no_password_nag = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
            ReportPropertyChanged("turn_off_no_password_nag");
            Onturn_off_no_password_nagChanged();
        }
    }
    private global::System.Int64 _turn_off_no_password_nag;
    partial void Onturn_off_no_password_nagChanging(global::System.Int64 value);
    partial void Onturn_off_no_password_nagChanged();
    
    /// <summary>
    /// 没有元数据文档可用。
    /// 没有元数据文档可用。
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int64 password_attempt_retry_count
    {
        get
        {
            return _password_attempt_retry_count;
        }
        set
        {
            Onpassword_attempt_retry_countChanging(value);
            ReportPropertyChanging("password_attempt_retry_count");
            // No bounds check is made here; a negative or very large count is stored as given, and
            // any limit would belong in the partial Changing hook.
            _password_attempt_retry_count = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
            ReportPropertyChanged("password_attempt_retry_count");
            Onpassword_attempt_retry_countChanged();
        }
    }
    private global::System.Int64 _password_attempt_retry_count;
    partial void Onpassword_attempt_retry_countChanging(global::System.Int64 value);
    partial void Onpassword_attempt_retry_countChanged();
    
    /// <summary>
    /// 没有元数据文档可用。
    /// 没有元数据文档可用。
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int64 password_attempt_lockout_duration
    {
        get
        {
            return _password_attempt_lockout_duration;
        }
        set
        {
            Onpassword_attempt_lockout_durationChanging(value);
            ReportPropertyChanging("password_attempt_lockout_duration");
            // Stored unchanged as a long; the code attaches no unit to the number.
            _password_attempt_lockout_duration = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
            ReportPropertyChanged("password_attempt_lockout_duration");
            Onpassword_attempt_lockout_durationChanged();
        }
    }
    private global::System.Int64 _password_attempt_lockout_duration;
    partial void Onpassword_attempt_lockout_durationChanging(global::System.Int64 value);
    partial void Onpassword_attempt_lockout_durationChanged();
    
    /// <summary>
    /// 没有元数据文档可用。
    /// 没有元数据文档可用。
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int64 lockout_if_inactive
    {
        get
        {
            return _lockout_if_inactive;
        }
        set
        {
            Onlockout_if_inactiveChanging(value);
            ReportPropertyChanging("lockout_if_inactive");
            // Shares the pattern of the other required integer settings, and the factory requires
            // a value for it.
            _lockout_if_inactive = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
            ReportPropertyChanged("lockout_if_inactive");
            Onlockout_if_inactiveChanged();
        }
    }
    private global::System.Int64 _lockout_if_inactive;
    partial void Onlockout_if_inactiveChanging(global::System.Int64 value);
    partial void Onlockout_if_inactiveChanged();
    
    /// <summary>
    /// 没有元数据文档可用。
    /// 没有元数据文档可用。
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int64 commit_count
    {
        get
        {
            return _commit_count;
        }
        set
        {
            Oncommit_countChanging(value);
            ReportPropertyChanging("commit_count");
            // Whatever the caller supplies is stored as-is; nothing in this setter increments or
            // otherwise derives the value.
            _commit_count = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
            ReportPropertyChanged("commit_count");
            Oncommit_countChanged();
        }
    }
    private global::System.Int64 _commit_count;
    partial void Oncommit_countChanging(global::System.Int64 value);
    partial void Oncommit_countChanged();
    
    /// <summary>
    /// 没有元数据文档可用。
    /// 没有元数据文档可用。
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Int64 password_set_time
    {
        get
        {
            return _password_set_time;
        }
        set
        {
            Onpassword_set_timeChanging(value);
            ReportPropertyChanging("password_set_time");
            // Kept as a raw 64-bit integer, so any conversion to a date or time happens outside
            // this class.
            _password_set_time = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
            ReportPropertyChanged("password_set_time");
            Onpassword_set_timeChanged();
        }
    }
    private global::System.Int64 _password_set_time;
    partial void Onpassword_set_timeChanging(global::System.Int64 value);
    partial void Onpassword_set_timeChanged();
    
    /// <summary>
    /// 没有元数据文档可用。
    /// 没有元数据文档可用。
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Byte[] password_hash
    {
        get
        {
            // Unlike the other getters, this one returns the field through
            // StructuralObject.GetValidValue, the byte-array counterpart of the SetValidValue call
            // in the setter, rather than returning it directly.
            return StructuralObject.GetValidValue(_password_hash);
        }
        set
        {
            Onpassword_hashChanging(value);
            ReportPropertyChanging("password_hash");
            // The false argument is the nullable flag and agrees with IsNullable=false on this
            // property, whereas the password_hint setter passes true.
            _password_hash = StructuralObject.SetValidValue(value, false);
            ReportPropertyChanged("password_hash");
            Onpassword_hashChanged();
        }
    }
    /// <summary>
    /// Null on a bare new wallet until the factory or a caller assigns a hash, even though the
    /// column itself is declared non-nullable.
    /// </summary>
    private global::System.Byte[] _password_hash;
    partial void Onpassword_hashChanging(global::System.Byte[] value);
    partial void Onpassword_hashChanged();
    
    /// <summary>
    /// 没有元数据文档可用。
    /// 没有元数据文档可用。
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Nullable<global::System.Int64> cards_use_flex_view
    {
        get
        {
            // Returns the nullable field directly, so callers must check HasValue; a wallet made
            // by Createwallet reads null here.
            return _cards_use_flex_view;
        }
        set
        {
            Oncards_use_flex_viewChanging(value);
            ReportPropertyChanging("cards_use_flex_view");
            // The Nullable<Int64> overload accepts null, which is how the optional column is
            // cleared, and it accepts any long otherwise.
            _cards_use_flex_view = StructuralObject.SetValidValue(value);
            ReportPropertyChanged("cards_use_flex_view");
            Oncards_use_flex_viewChanged();
        }
    }
    /// <summary>
    /// Null means the column holds no value, which is distinct from 0.
    /// </summary>
    private global::System.Nullable<global::System.Int64> _cards_use_flex_view;
    partial void Oncards_use_flex_viewChanging(global::System.Nullable<global::System.Int64> value);
    partial void Oncards_use_flex_viewChanged();
    
    /// <summary>
    /// 没有元数据文档可用。
    /// 没有元数据文档可用。
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Nullable<global::System.Int64> cards_show_border
    {
        get
        {
            return _cards_show_border;
        }
        set
        {
            Oncards_show_borderChanging(value);
            ReportPropertyChanging("cards_show_border");
            // Follows the same nullable pattern, so assigning null is a real change and is
            // reported to the context like any other value.
            _cards_show_border = StructuralObject.SetValidValue(value);
            ReportPropertyChanged("cards_show_border");
            Oncards_show_borderChanged();
        }
    }
    private global::System.Nullable<global::System.Int64> _cards_show_border;
    partial void Oncards_show_borderChanging(global::System.Nullable<global::System.Int64> value);
    partial void Oncards_show_borderChanged();
    
    /// <summary>
    /// 没有元数据文档可用。
    /// 没有元数据文档可用。
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Nullable<global::System.Int64> cards_show_icon
    {
        get
        {
            return _cards_show_icon;
        }
        set
        {
            Oncards_show_iconChanging(value);
            ReportPropertyChanging("cards_show_icon");
            // Optional like every cards_ setting, and none of these are parameters of the factory.
            _cards_show_icon = StructuralObject.SetValidValue(value);
            ReportPropertyChanged("cards_show_icon");
            Oncards_show_iconChanged();
        }
    }
    private global::System.Nullable<global::System.Int64> _cards_show_icon;
    partial void Oncards_show_iconChanging(global::System.Nullable<global::System.Int64> value);
    partial void Oncards_show_iconChanged();
    
    /// <summary>
    /// 没有元数据文档可用。
    /// 没有元数据文档可用。
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Nullable<global::System.Int64> cards_show_gradient
    {
        get
        {
            return _cards_show_gradient;
        }
        set
        {
            Oncards_show_gradientChanging(value);
            ReportPropertyChanging("cards_show_gradient");
            // Null and numeric values go through the same hook and notification sequence as the
            // required columns.
            _cards_show_gradient = StructuralObject.SetValidValue(value);
            ReportPropertyChanged("cards_show_gradient");
            Oncards_show_gradientChanged();
        }
    }
    private global::System.Nullable<global::System.Int64> _cards_show_gradient;
    partial void Oncards_show_gradientChanging(global::System.Nullable<global::System.Int64> value);
    partial void Oncards_show_gradientChanged();
    
    /// <summary>
    /// 没有元数据文档可用。
    /// 没有元数据文档可用。
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Nullable<global::System.Int64> cards_hidden_fields
    {
        get
        {
            return _cards_hidden_fields;
        }
        set
        {
            Oncards_hidden_fieldsChanging(value);
            ReportPropertyChanging("cards_hidden_fields");
            // Held as one nullable long; the code gives its bits or values no meaning of its own.
            _cards_hidden_fields = StructuralObject.SetValidValue(value);
            ReportPropertyChanged("cards_hidden_fields");
            Oncards_hidden_fieldsChanged();
        }
    }
    private global::System.Nullable<global::System.Int64> _cards_hidden_fields;
    partial void Oncards_hidden_fieldsChanging(global::System.Nullable<global::System.Int64> value);
    partial void Oncards_hidden_fieldsChanged();
    
    /// <summary>
    /// 没有元数据文档可用。
    /// 没有元数据文档可用。
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Nullable<global::System.Int64> cards_show_hidden_fields_remember
    {
        get
        {
            return _cards_show_hidden_fields_remember;
        }
        set
        {
            Oncards_show_hidden_fields_rememberChanging(value);
            ReportPropertyChanging("cards_show_hidden_fields_remember");
            // Same pattern as the other card settings; a new wallet leaves it null until a caller
            // sets it.
            _cards_show_hidden_fields_remember = StructuralObject.SetValidValue(value);
            ReportPropertyChanged("cards_show_hidden_fields_remember");
            Oncards_show_hidden_fields_rememberChanged();
        }
    }
    private global::System.Nullable<global::System.Int64> _cards_show_hidden_fields_remember;
    partial void Oncards_show_hidden_fields_rememberChanging(global::System.Nullable<global::System.Int64> value);
    partial void Oncards_show_hidden_fields_rememberChanged();
    
    /// <summary>
    /// 没有元数据文档可用。
    /// 没有元数据文档可用。
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
    [global::System.Runtime.Serialization.DataMemberAttribute()]
    public global::System.Nullable<global::System.Int64> cards_card_shape
    {
        get
        {
            return _cards_card_shape;
        }
        set
        {
            Oncards_card_shapeChanging(value);
            ReportPropertyChanging("cards_card_shape");
            // The last optional card setting; it is stored and reported exactly like the six
            // before it.
            _cards_card_shape = StructuralObject.SetValidValue(value);
            ReportPropertyChanged("cards_card_shape");
            Oncards_card_shapeChanged();
        }
    }
    /// <summary>
    /// Starts as null, the default for Nullable&lt;Int64&gt;, so it is left unset unless a caller
    /// assigns it.
    /// </summary>
    private global::System.Nullable<global::System.Int64> _cards_card_shape;
    partial void Oncards_card_shapeChanging(global::System.Nullable<global::System.Int64> value);
    partial void Oncards_card_shapeChanged();
    #endregion

}
}
