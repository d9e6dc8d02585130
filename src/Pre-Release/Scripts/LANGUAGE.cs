//the order is the save file's int and the L key's cycle (CNT wraps to CN)
public enum LANGUAGE {CN, EN, CNT}
