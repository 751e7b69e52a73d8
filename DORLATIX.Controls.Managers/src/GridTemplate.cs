using System.Xml.Serialization;

namespace DORLATIX.Controls.Managers.Grids;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "1.1.4322.573")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GridTemplateSchema")]
[System.Xml.Serialization.XmlRootAttribute(Namespace="GridTemplateSchema", IsNullable=false)]
public class GridTemplate {

    private GridChannelIDType xAxisIDField;

    private GridChannelIDType yAxisIDField;

    private GridChannelIDType zAxisIDField;

    private float[] xAxisValuesField;

    private float[] yAxisValuesField;

    public GridChannelIDType XAxisID {
        get {
            return this.xAxisIDField;
        }
        set {
            this.xAxisIDField = value;
        }
    }

    public GridChannelIDType YAxisID {
        get {
            return this.yAxisIDField;
        }
        set {
            this.yAxisIDField = value;
        }
    }

    public GridChannelIDType ZAxisID {
        get {
            return this.zAxisIDField;
        }
        set {
            this.zAxisIDField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("XAxisValues")]
    public float[] XAxisValues {
        get {
            return this.xAxisValuesField;
        }
        set {
            this.xAxisValuesField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("YAxisValues")]
    public float[] YAxisValues {
        get {
            return this.yAxisValuesField;
        }
        set {
            this.yAxisValuesField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "1.1.4322.573")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="GridTemplateSchema")]
public class GridChannelIDType {

    private ushort deviceTypeField;

    private byte indexField;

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

    public byte Index {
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
