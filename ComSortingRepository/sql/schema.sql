-- Tables of the sorting line, with every column the repositories read or write.
-- A downloaded batch waits to be sorted (state 1); orders, tags and packages start at state 0.
-- Dates that arrive as text from the download, and prices, are text.

CREATE TABLE IF NOT EXISTS sort_batch (
    id text PRIMARY KEY,
    orderdate text,
    linecode int,
    batchcode text,
    state int NOT NULL DEFAULT 1,
    qty int NOT NULL DEFAULT 0,
    custnum int NOT NULL DEFAULT 0,
    custavgqty int NOT NULL DEFAULT 0,
    ordernum int NOT NULL DEFAULT 0,
    orderavgqty int NOT NULL DEFAULT 0,
    pickdate text,
    begintm timestamp,
    endtm timestamp,
    sorttm int NOT NULL DEFAULT 0,
    faulttm int NOT NULL DEFAULT 0,
    pausetm int NOT NULL DEFAULT 0,
    avgefficency int NOT NULL DEFAULT 0,
    sortefficency int NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS sort_channel (
    id text PRIMARY KEY,
    batchid text,
    channelcode text,
    channelname text,
    productcode text,
    entryqty int NOT NULL DEFAULT 0,
    stockqty int NOT NULL DEFAULT 0,
    qty int NOT NULL DEFAULT 0,
    linecode int,
    sublinecode int,
    mcsdownno int,
    carcode int,
    isdynamic int NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS sort_product (
    id text PRIMARY KEY,
    batchid text,
    productcode text,
    productname text,
    ledproductname text,
    qty int NOT NULL DEFAULT 0,
    prepareqty int NOT NULL DEFAULT 0,
    stockqty int NOT NULL DEFAULT 0,
    stackqty int NOT NULL DEFAULT 0,
    jqty int NOT NULL DEFAULT 0,
    productwidth int NOT NULL DEFAULT 0,
    productheight int NOT NULL DEFAULT 0,
    productlength int NOT NULL DEFAULT 0,
    buyprice text,
    costprice text,
    tradeprice text,
    barcode text,
    jbarcode text
);

CREATE TABLE IF NOT EXISTS sort_cust (
    id text PRIMARY KEY,
    batchid text,
    custcode text,
    custname text,
    serialnumber int,
    pathcode text,
    qty int NOT NULL DEFAULT 0,
    custsequence int,
    sortindex int,
    driver text,
    licensecode text,
    manager text,
    phone text,
    address text
);

CREATE TABLE IF NOT EXISTS sort_path (
    id text PRIMARY KEY,
    batchid text,
    pathcode text,
    pathname text,
    qty int NOT NULL DEFAULT 0,
    state int NOT NULL DEFAULT 0,
    pathsequence int,
    sortindex int,
    areacode text,
    areaname text,
    areasequence int
);

CREATE TABLE IF NOT EXISTS sort_ordermas (
    id text PRIMARY KEY,
    batchid text,
    ordercode text,
    serialno int,
    sublinecode int,
    sublineqty int NOT NULL DEFAULT 0,
    totalqty int NOT NULL DEFAULT 0,
    exportno int,
    custcode text,
    custname text,
    custsequence int,
    sortsequence int,
    mergeflag int NOT NULL DEFAULT 0,
    pickindex int,
    orderdate text,
    linecode int,
    batchcode text,
    pathcode text,
    pathname text,
    pathsequence int,
    state int NOT NULL DEFAULT 0,
    sorttm timestamp,
    printtm timestamp
);

CREATE TABLE IF NOT EXISTS sort_orderdet (
    id text PRIMARY KEY,
    batchid text,
    ordermasid text,
    channelcode text,
    channelname text,
    productcode text,
    productname text,
    qty int NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS sort_tag (
    id text PRIMARY KEY,
    batchid text,
    serialno int,
    packageno int,
    sublinecode int,
    custserialnumber int,
    productcode text,
    channelcode text,
    sequence int,
    state int NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS sort_packagemas (
    id text PRIMARY KEY,
    batchid text,
    pathcode text,
    pathname text,
    pathsequence int,
    packageno int,
    exportno int,
    qty int NOT NULL DEFAULT 0,
    station int,
    mergeflag int NOT NULL DEFAULT 0,
    finishflag int NOT NULL DEFAULT 0,
    orderdate text,
    linecode int,
    batchcode text,
    state int NOT NULL DEFAULT 0,
    sorttm timestamp
);

CREATE TABLE IF NOT EXISTS sort_packagedet (
    id text PRIMARY KEY,
    batchid text,
    masid text,
    serialno int,
    custcode text,
    custname text,
    custsequence int,
    productcode text,
    productname text,
    channelcode text,
    channelname text,
    ordercode text,
    sequence int,
    layerno int,
    packagestationno int,
    pickindex int,
    qty int NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS sort_record (
    id text PRIMARY KEY,
    batchid text,
    devicename text,
    devicetype text,
    statuscode text,
    statusname text,
    statustype int NOT NULL DEFAULT 0,
    isaffectint int NOT NULL DEFAULT 0,
    happentm timestamp,
    endtm timestamp
);

CREATE TABLE IF NOT EXISTS io_sortprogress (
    id text PRIMARY KEY,
    batchid text,
    pathcode text,
    qty int NOT NULL DEFAULT 0,
    sortedqty int NOT NULL DEFAULT 0,
    pathqty int NOT NULL DEFAULT 0,
    pathsortedqty int NOT NULL DEFAULT 0,
    createtime timestamp
);
