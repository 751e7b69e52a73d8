namespace DORLATIX.Controls.Managers.Gauges {
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "1.1.4322.573")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GaugeTemplateSchema")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="GaugeTemplateSchema", IsNullable=false)]
    public class GaugeTemplate {
        
        private GaugeSettingsType[] gaugeSettingsField;

        private GaugeBoundsType logoSettingsField;

        private bool customC3Template;

        [System.Xml.Serialization.XmlElementAttribute("LogoSettings")]
        public GaugeBoundsType LogoSettings {
            get {
                return this.logoSettingsField;
            }
            set {
                this.logoSettingsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("GaugeSettings")]
        public GaugeSettingsType[] GaugeSettings {
            get {
                return this.gaugeSettingsField;
            }
            set {
                this.gaugeSettingsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CustomC3Template")]
        public bool CustomC3Template {
            get {
                return this.customC3Template;
            }
            set {
                this.customC3Template = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "1.1.4322.573")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="GaugeTemplateSchema")]
    public class GaugeSettingsType {

        private GaugeChannelIDType channelIDField;

        private ushort gaugeTypeField;

        private GaugeBoundsType gaugeBoundsField;

        private string title1Field;

        private string title2Field;

        private float minValueField;

        private float maxValueField;

        private int digitsField;

        private int precisionField;

        private float cautionRangeStartField;

        private float dangerRangeStartField;

        private int color1Field;

        private int color2Field;

        private int color3Field;

        private int color4Field;

        private float range1Field;

        private float range2Field;

        private float range3Field;

        private int tickCount;

        private int tickPrecision;

        private UnitIDType gaugeUnitIdField;

        public GaugeChannelIDType ChannelID {
            get {
                return this.channelIDField;
            }
            set {
                this.channelIDField = value;
            }
        }

        public ushort GaugeType {
            get {
                return this.gaugeTypeField;
            }
            set {
                this.gaugeTypeField = value;
            }
        }

        public GaugeBoundsType GaugeBounds {
            get {
                return this.gaugeBoundsField;
            }
            set {
                this.gaugeBoundsField = value;
            }
        }

        public string Title1 {
            get {
                return this.title1Field;
            }
            set {
                this.title1Field = value;
            }
        }

        public string Title2 {
            get {
                return this.title2Field;
            }
            set {
                this.title2Field = value;
            }
        }

        public float MinValue {
            get {
                return this.minValueField;
            }
            set {
                this.minValueField = value;
            }
        }

        public float MaxValue {
            get {
                return this.maxValueField;
            }
            set {
                this.maxValueField = value;
            }
        }

        public int Digits {
            get {
                return this.digitsField;
            }
            set {
                this.digitsField = value;
            }
        }

        public int Precision {
            get {
                return this.precisionField;
            }
            set {
                this.precisionField = value;
            }
        }

        public float CautionRangeStart {
            get {
                return this.cautionRangeStartField;
            }
            set {
                this.cautionRangeStartField = value;
            }
        }

        public float DangerRangeStart {
            get {
                return this.dangerRangeStartField;
            }
            set {
                this.dangerRangeStartField = value;
            }
        }

        public int Color1 {
            get {
                return this.color1Field;
            }
            set {
                this.color1Field = value;
            }
        }

        public int Color2 {
            get {
                return this.color2Field;
            }
            set {
                this.color2Field = value;
            }
        }

        public int Color3 {
            get {
                return this.color3Field;
            }
            set {
                this.color3Field = value;
            }
        }

        public int Color4 {
            get {
                return this.color4Field;
            }
            set {
                this.color4Field = value;
            }
        }

        public float Range1 {
            get {
                return this.range1Field;
            }
            set {
                this.range1Field = value;
            }
        }

        public float Range2 {
            get {
                return this.range2Field;
            }
            set {
                this.range2Field = value;
            }
        }

        public float Range3 {
            get {
                return this.range3Field;
            }
            set {
                this.range3Field = value;
            }
        }

        public int TickCount {
            get {
                return this.tickCount;
            }
            set {
                this.tickCount = value;
            }
        }

        public int TickPrecision {
            get {
                return this.tickPrecision;
            }
            set {
                this.tickPrecision = value;
            }
        }

        public UnitIDType UnitID
        {
            get
            {
                return this.gaugeUnitIdField;
            }
            set
            {
                this.gaugeUnitIdField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "1.1.4322.573")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="GaugeTemplateSchema")]
    public class GaugeChannelIDType {
        
        private ushort deviceTypeField;
        
        private ushort indexField;
        
        private ushort channelTypeField;
        
        private uint deviceChannelField;
        
        public ushort DeviceType {
            get {
                return this.deviceTypeField;
            }
            set {
                this.deviceTypeField = value;
            }
        }
        
        public ushort Index {
            get {
                return this.indexField;
            }
            set {
                this.indexField = value;
            }
        }
        
        public ushort ChannelType {
            get {
                return this.channelTypeField;
            }
            set {
                this.channelTypeField = value;
            }
        }
        
        public uint DeviceChannel {
            get {
                return this.deviceChannelField;
            }
            set {
                this.deviceChannelField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "1.1.4322.573")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="GaugeTemplateSchema")]
    public sealed class UnitIDType {
        private byte generic;

        private byte specific;

        public byte Generic
        {
            get
            {
                return this.generic;
            }
            set
            {
                this.generic = value;
            }
        }

        public byte Specific
        {
            get
            {
                return this.specific;
            }
            set
            {
                this.specific = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "1.1.4322.573")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="GaugeTemplateSchema")]
    public class GaugeBoundsType {
        private float leftField;

        private float topField;

        private float widthField;

        private float heightField;

        public float Left
        {
            get
            {
                return this.leftField;
            }
            set
            {
                this.leftField = value;
            }
        }

        public float Top
        {
            get
            {
                return this.topField;
            }
            set
            {
                this.topField = value;
            }
        }

        public float Width
        {
            get
            {
                return this.widthField;
            }
            set
            {
                this.widthField = value;
            }
        }

        public float Height
        {
            get
            {
                return this.heightField;
            }
            set
            {
                this.heightField = value;
            }
        }
    }
}
